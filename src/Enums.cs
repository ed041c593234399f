/// <summary>
/// Named value sets shared across the game. Analytics sends ModeType, MapSelection and Vehicles
/// values by name, so renaming one changes the reported text; PlayerState travels as a byte in the
/// "state" property, and remote cars treat any state whose name contains "Zombie" as a zombie.
/// </summary>
public enum ModeType { Random, StarMode, FlagMode, InfectionMode, EnduranceRaceMode, DeathmatchMode, RaceBattleMode, StuntMode, KingOfHill, RaceMode, FreeRoam }

public enum MapSelection { Pinball, Bowling, TankTrack, ClassicMap, BlockFort, ShoppingMall, Coliseum, Airport, RaceTrack, GreenHillPark, Port, AircraftCarrier, Town, Farm, IceCap, UnderWater, Office, Golf }

// The "state" player property, sent as byte.
public enum PlayerState { Zombie = 0, HostZombie = 1, Survivor = 2, SuicideZombie = 3, None, Idle }

public enum PaintType { basic, silver, gold }

public enum TransactionType { None, IAP, Coins, EitherCoinOrIAP }

public enum Vehicles { RWDCar, Hoverboard, Bike, Tank, PumpkinKart, FaceBookThumb, TubeBuggy, MonsterTruck }

namespace SDD.Events
{
    public enum buildType { Normal, RWD, normalFree, HoverBord, SuperBike, Tank, GOOGLE, Mobile }
}

public enum WeaponType { PROJECTILE, MINE, NONE }

public enum CoinType { Gold, Silver, Bronze }

public enum racetype { Endurance, Race, BattleMode }

/// <summary>
/// Landing, first at 0, is the default value of a MenuState field.
/// </summary>
public enum MenuState { Landing, Lobby, Single, Garage, Customise, Shop, Options, Achievement, SinglePlayerIngame, MultiplayerIngame, SinglePlayerResults, MultiplayerResults }

public enum ReconnectionState { None, QuickPlay, Lobby, QuickPlayLobby }

public enum SoloGameMode { TestMode, Bowling }

public enum AirPhase { }

public enum ResultsState { }
