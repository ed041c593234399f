/*
 * Checks the landing screen's connection state, the lobby's mode and room lists, quick play,
 * failed joins and creates, and the start of a multiplayer game, against rooms added with
 * PhotonServer.AddRoom. Tests switch the network with the network on and network off script steps
 * and let timers run with waits. Rooms reads the labels of the room grid's buttons, and Made
 * counts those buttons as the list is rebuilt.
 */
using System.Linq;
using UnityEngine;

public class LobbyTests
{
    [Fact]
    public void AFailedConnectionGreysQuickPlayAndLobbyUntilALaterConnection()
    {
        // The server is down from the start.
        Player p = TestGame.Boot(null, () => PhotonServer.Reachable = false);
        // The buttons are looked up once and checked again after reconnecting.
        UIButton quick = GameObject.Find("LandingPanel/QuickPlay").GetComponent<UIButton>();
        UIButton lobby = GameObject.Find("LandingPanel/LobbyPlay").GetComponent<UIButton>();
        Assert.Equal("Not Connected", TestGame.Label("LandingPanel/Version"));
        Assert.Equal("Disconnected", TestGame.Label("LandingPanel/ConectionStatus"));
        Assert.Equal("Not Connected", TestGame.Label("FailedIcon/ConectingLabel"));
        // With no connection, both play buttons are greyed and their colliders disabled, so they
        // take no taps.
        Assert.Equal(Color.gray, quick.defaultColor);
        Assert.False(quick.collider2D.enabled || lobby.collider2D.enabled);

        // With no reconnect pending nothing tries again.
        p.Do("network on", "wait 5");
        Assert.False(PhotonNetwork.connected);
        // Only RefreshConection connects again, and that restores the labels and the buttons.
        p.Do("tap ControlScript RefreshConection", "wait 1");
        Assert.Equal("v1.0 (eu)", TestGame.Label("LandingPanel/Version"));
        Assert.Equal("", TestGame.Label("LandingPanel/ConectionStatus"));
        Assert.Null(GameObject.Find("FailedIcon"));
        Assert.Equal(Color.white, lobby.defaultColor);
        Assert.True(quick.collider2D.enabled && lobby.collider2D.enabled);
        TestGame.NoException();
    }

    [Fact]
    public void LobbyShowsModesPlayerCountsAndTheRoomsOfTheChosenMode()
    {
        Player p = TestGame.Boot();
        PhotonServer.AddRoom("Alpha", (int)ModeType.StarMode, 2, 6);
        PhotonServer.AddRoom("Beta", (int)ModeType.FlagMode, 3, 6);
        PhotonServer.AddRoom("Full", (int)ModeType.StarMode, 6, 6);
        PhotonServer.AddRoom("Gamma", (int)ModeType.StarMode, 1, 6);
        PhotonServer.AddRoom("Delta", (int)ModeType.RaceBattleMode, 4, 6);
        // CoinWins is the score the Stars mode shows as its wins.
        SaveGameHandler.instance.IncrementScore("CoinWins", 3);
        p.Do("tap UIRoot GoToLobby", "wait 0.1");
        Assert.Equal("Random Mode", TestGame.Label("ModeList/ModeName"));
        // Players are summed per mode: the Stars rooms hold 2 + 6 + 1 = 9, the full room included;
        // Flag has 3 and Random none.
        Assert.Equal("Players online:\n9", TestGame.Label("Coin/Players"));
        Assert.Equal("Players online:\n3", TestGame.Label("Flag/Players"));
        Assert.Equal("Players online:\n0", TestGame.Label("Random/Players"));

        // OpenCoin Coin on an unselected mode selects Stars and sets the matchmaker's server type.
        p.Do("tap Lobby OpenCoin Coin");
        Assert.Equal("Stars", TestGame.Label("ModeList/ModeName"));
        Assert.StartsWith("Mode Description:\nPick up", TestGame.Label("ModeList/ModeDiscrption"));
        Assert.Contains("Stars Wins: 3", TestGame.Label("ModeList/ModeStats"));
        Assert.Equal(ModeType.StarMode, RandomMatchmaker.Instance.CurrentServerType);
        // Next after the last lobby mode wraps to Random, as Previous wraps the other way.
        p.Do("tap Managers ChangeServerMode RaceMode", "tap Managers NextModeType");
        Assert.Equal(ModeType.Random, RandomMatchmaker.Instance.CurrentServerType);
        p.Do("tap Managers PreviousModeType");
        Assert.Equal(ModeType.RaceMode, RandomMatchmaker.Instance.CurrentServerType);
        // Stars is selected again before its list is asked for.
        p.Do("tap Lobby OpenCoin Coin");
        // The selected mode tapped again builds its room list.
        p.Do("tap Lobby OpenCoin Coin");
        // The full Stars room is left out, and Host Game and Back follow the open rooms.
        Assert.Equal(new[] { "Alpha\nStarMode  2/6", "Gamma\nStarMode  1/6", "Host Game", "Back" }, Rooms());
        p.Do("tap Lobby GoToLobby");
        PhotonServer.AddRoom("Epsilon", (int)ModeType.StarMode, 1, 6);
        // A room added later appears after the list's ten-second refresh.
        p.Do("wait 10");
        Assert.Contains("Epsilon\nStarMode  1/6", Rooms());
        // Outside the lobby the list is a single retry entry; its tap reconnects and lists again.
        p.Do("network off", "wait 10");
        Assert.Equal(new[] { "Not connected\nTap to retry" }, Rooms());
        p.Do("network on", "tap ServerButton(Clone) OnClick", "wait 1");
        // Back on the network, the retry lists the three open Stars rooms plus Host Game and Back.
        Assert.Equal(5, Rooms().Length);

        p.Do("tap Lobby OpenAll", "tap Lobby GoToLobby");
        // The all-rooms list has the five rooms with space in any mode, plus Host Game and Back, 7
        // in all.
        Assert.Equal(7, Rooms().Length);
        Assert.Contains("Delta\nRaceBattleMode  4/6", Rooms());
        Assert.DoesNotContain(Rooms(), r => r.StartsWith("Full"));
        // The all-rooms list is rebuilt every 10 s by one timer, not a doubling pile of them.
        Prefabs.Get<ServerButtonScript>("ServerButton").gameObject.AddComponent<Made>();
        Made.Count = 0;
        p.Do("wait 110");
        // 110 s of a 10 s timer gives 11 rebuilds of 7 buttons, 77 in all; a second timer would
        // push the count past that.
        Assert.Equal(11 * 7, Made.Count);
        Assert.Equal(7, Rooms().Length);
        // Choosing a mode ends the all-rooms view.
        p.Do("tap Lobby GoToMode", "tap Lobby OpenCoin Coin", "tap Lobby OpenCoin Coin");
        // Epsilon follows the rooms that were added before it.
        Assert.Equal(new[] { "Alpha\nStarMode  2/6", "Gamma\nStarMode  1/6", "Epsilon\nStarMode  1/6", "Host Game", "Back" }, Rooms());
        TestGame.NoException();
    }

    // Counts the room list's buttons as they are made.
    class Made : MonoBehaviour
    {
        public static int Count;

        /// <summary>
        /// Runs once for each button, as soon as it is created.
        /// </summary>
        void Awake()
        {
            Count++;
        }
    }

    [Fact]
    public void QuickPlayJoinsARoomOfTheChosenModeOrCreatesOne()
    {
        Player p = TestGame.Boot();
        PhotonServer.AddRoom("Flags", (int)ModeType.FlagMode, 2, 6);
        PhotonServer.AddRoom("FullKings", (int)ModeType.KingOfHill, 6, 6);
        // The only King of the Hill room is full, so quick play creates a new room tagged with the
        // mode, and this client is its master.
        p.Do("tap Managers ChangeServerMode KingOfHill", "tap Lobby QuickPlay", "wait 1");
        Assert.Equal("Guest's game", PhotonNetwork.room.name);
        Assert.Equal((int)ModeType.KingOfHill, PhotonNetwork.room.customProperties["mode"]);
        Assert.True(PhotonNetwork.isMasterClient);

        // After a fresh boot, a King of the Hill room with space is joined instead, as a
        // non-master.
        p = TestGame.Boot();
        PhotonServer.AddRoom("Kings", (int)ModeType.KingOfHill, 1, 6);
        p.Do("tap Managers ChangeServerMode KingOfHill", "tap Lobby QuickPlay", "wait 1");
        Assert.Equal("Kings", PhotonNetwork.room.name);
        Assert.False(PhotonNetwork.isMasterClient);
        TestGame.NoException();
    }

    [Fact]
    public void FailedJoinOrCreateOpensTheErrorPopupAndATakenNameRetries()
    {
        Player p = TestGame.Boot();
        // Joining a name that no room has opens the error popup with Photon's code and message.
        p.Do("tap Managers JoinExisting Nope", "wait 0.1");
        Assert.Equal("Error: 32758", TestGame.Note("Title"));
        Assert.Equal("Failed to join room. Game does not exist", TestGame.Note("SubBody"));

        // Every name with a number taken too: five retries, then the error.
        PhotonServer.AddRoom("Guest's game", 0, 1, 6);
        for (int i = 0; i < 10000; i++)
            PhotonServer.AddRoom("Guest's game" + i, 0, 1, 6);
        p.Do("tap Managers NewGame", "wait 1");
        Assert.Equal("Error: 32766", TestGame.Note("Title"));
        Assert.False(PhotonNetwork.inRoom);

        // No answer in 5 s: the request timed out.
        p.Do("network off", "tap Managers JoinExisting Alpha", "wait 4");
        Assert.Equal("Loading", TestGame.Note("Title"));
        p.Do("wait 1.5");
        Assert.Equal("Error: 408", TestGame.Note("Title"));

        // The plain name is taken again, so hosting from the list gets a name with digits
        // appended.
        p = TestGame.Boot();
        PhotonServer.AddRoom("Guest's game", 0, 1, 6);
        // No Stars room: the list's first button is Host.
        p.Do("tap UIRoot GoToLobby", "tap Lobby OpenCoin Coin", "tap Lobby GoToLobby", "tap ServerButton(Clone) OnClick", "wait 1");
        Assert.Matches("^Guest's game\\d+$", PhotonNetwork.room.name);
        TestGame.NoException();
    }

    [Fact]
    public void JoiningARoomStartsMultiplayerWithTheCarOnAMap()
    {
        Player p = TestGame.Boot();
        // NewGame with no rooms present creates a room and loads a map, and no popup remains.
        p.Do("tap Managers NewGame", "wait 1");
        Assert.Null(GameObject.Find("Notification"));
        Assert.True(ControlScript.Instance.multiPlayer);
        Assert.Equal(MenuState.MultiplayerIngame, MainUIControler.Instance.GetState());
        Assert.Equal("Free Roam", TestGame.Label("GameUI/ModeLabel"));
        // Which map loads is not fixed, so only the range of the scene index is checked.
        Assert.InRange(Application.loadedLevel, 2, 19);
        Assert.NotNull(Object.FindObjectOfType<MapController>());
        Assert.Same(PhotonController.Instance.playerCar, GameObject.FindGameObjectWithTag("PlayerCar"));
        // A blink moves the car to layer 18 for its time, then puts it back with its paint shown.
        GameObject car = PhotonController.Instance.playerCar;
        // A 1 s blink is still on at 0.5 s and over at 1.1 s.
        p.Do("tap PhotonStuntCar(Clone) BlinkStart 1", "wait 0.5");
        Assert.True(car.GetComponent<MultiplayerVehicleData>().blinking);
        p.Do("wait 0.6");
        Assert.False(car.GetComponent<MultiplayerVehicleData>().blinking);
        // Every mesh renderer of the car is enabled again after the blink.
        Assert.All(car.GetComponentsInChildren<MeshRenderer>(), r => Assert.True(r.enabled));

        // Another client's room: we follow its master's scene and spawn there.
        p = TestGame.Boot();
        PhotonServer.AddRoom("Alpha", (int)ModeType.StarMode, 2, 6);
        p.Do("tap Managers JoinExisting Alpha", "wait 1");
        Assert.Equal(5, Application.loadedLevel);
        Assert.NotNull(GameObject.FindGameObjectWithTag("PlayerCar"));
        TestGame.NoException();
    }

    // The labels of the room list's buttons, shown or not.
    static string[] Rooms()
    {
        // Transform.Find under UIRoot/Lobby reaches the grid and its buttons even when they are
        // inactive, which GameObject.Find would not.
        Transform grid = GameObject.Find("UIRoot/Lobby").transform.Find("ServerPanel/LobbyList/View/RoomGrid");
        // Cast<Transform> enumerates the grid's children in order, and each button's Label child
        // gives its text.
        return grid.Cast<Transform>().Select(b => b.Find("Label").GetComponent<UILabel>().text).ToArray();
    }
}
