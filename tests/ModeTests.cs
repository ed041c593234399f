/*
 * Tests for the multiplayer round modes (star coins, flag, king of the hill and infection). Each
 * test first starts a quick-play round through Round, then drives everything through Player
 * commands. Round waits out the count down, so each mode is already active when a test begins; the
 * infection tests then call Roles to force the roles they need. The tests check our own Photon
 * score, UI labels read with TestGame.Label, saved bests in SaveGameHandler and the results text.
 * Each test ends with TestGame.NoException.
 */
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public class ModeTests
{
    // Quick play in MODE with the given remote players; the round starts after the count down.
    static Player Round(ModeType mode, params string[] others)
    {
        // QuickPlay starts our own room in the given mode, and our car and the map load before any
        // remote joins.
        Player player = TestGame.QuickPlay(mode);
        // Every remote starts as a Survivor, so the infection tests begin from known roles before
        // Roles changes them.
        foreach (string name in others)
            player.Do("join " + name, "remote " + name + " state Survivor");
        player.Do("wait 12");
        Assert.True(RandomMatchmaker.Instance.gameMode.ModeActive);
        return player;
    }

    /// <summary>
    /// Reads our own player's score from Photon, the value the mode assertions compare against.
    /// </summary>
    static int Score()
    {
        return PhotonNetwork.player.GetScore();
    }

    static GameObject[] Tagged(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag);
    }

    [Fact]
    public void StarsWavesScorePerCoinAndSaveTheBest()
    {
        Player player = Round(ModeType.StarMode, "Bob");
        // The map's coin budget is read before any coin is taken, so the later count can be
        // checked against it.
        int budget = RandomMatchmaker.Instance.gameMap.spawningCoins;
        // Parked outside the coin area, so no coin lands on the car by chance.
        player.Do("move PhotonStuntCar(Clone) 200 1 200", "wait 5");
        // The names are sorted so the check does not depend on spawn order: one wave holds one
        // gold, two silver and three bronze coins.
        string[] wave = Tagged("Coin").Select(c => c.name).OrderBy(n => n).ToArray();
        Assert.Equal(new[] { "BronzeCoin(Clone)", "BronzeCoin(Clone)", "BronzeCoin(Clone)", "GoldCoin(Clone)", "SilverCoin(Clone)", "SilverCoin(Clone)" }, wave);
        // One of each, set apart outside the coin area, so the car takes one coin at a time.
        player.Do("move GoldCoin(Clone) 100 1 0", "move SilverCoin(Clone) 110 1 0", "move BronzeCoin(Clone) 120 1 0");
        // A remote car on a coin takes nothing here.
        player.Do("move Car-Bob GoldCoin(Clone)");
        // All six coins are still there, which shows the remote car's contact removed none.
        Assert.Equal(6, Tagged("Coin").Length);
        player.Do("move PhotonStuntCar(Clone) GoldCoin(Clone)");
        Assert.Equal("+3", TestGame.Label("GameUI/ScorePopUp"));
        player.Do("move PhotonStuntCar(Clone) SilverCoin(Clone)", "move PhotonStuntCar(Clone) BronzeCoin(Clone)", "wait 1");
        // The gold coin gave 3, so the silver and bronze coins together added the other 3 of the
        // 6.
        Assert.Equal(6, Score());
        Assert.Equal("6 : Stars", TestGame.Label("ModePanel/PlayerScore"));
        // Only the three coins our car touched are gone from the six.
        Assert.Equal(3, Tagged("Coin").Length);
        player.Do("wait 30");
        // After 30 s the coins on the map equal the budget less the three taken, so later waves
        // have spent the rest of the budget.
        Assert.Equal(budget - 3, Tagged("Coin").Length);
        player.Do("wait 150");
        // After the round ends, no coin is left, the 6 is saved as the coin best, and we place
        // first because Bob scored nothing.
        Assert.Empty(Tagged("Coin"));
        Assert.Equal(6, SaveGameHandler.instance.GetScore("CoinBest"));
        Assert.StartsWith("Position: 1", TestGame.Label("Results/Body"));
        TestGame.NoException();
    }

    [Fact]
    public void FlagCarrierScoresAndAOnePointWinIsClutch()
    {
        Player player = Round(ModeType.FlagMode, "Bob");
        player.Do("wait 1");
        // A single flag exists once the round has run for a second.
        Assert.Single(Object.FindObjectsOfType<FlagScript>());
        // Counted from here: the flag's random place may have been on the car already.
        int start = Score();
        player.Do("move PhotonStuntCar(Clone) PhotonFlag(Clone)", "wait 3");
        // The range of 2 to 3 allows for timing jitter over the three seconds of carrying the
        // flag.
        Assert.InRange(Score() - start, 2, 3);
        // Bob's car (not ours) on the flag does not take it from us.
        player.Do("move Car-Bob PhotonFlag(Clone)", "wait 2");
        Assert.InRange(Score() - start, 4, 5);
        // The flag goes at the end, before the results pay: Bob ends one point behind.
        player.Do("wait 170");
        // The flag's removal time varies, so this waits one second at a time until no FlagScript
        // is left.
        while (Object.FindObjectsOfType<FlagScript>().Length > 0)
            player.Do("wait 1");
        // Bob's score is set to one below ours, so we win by a single point and the clutch flag
        // finish is recorded.
        player.Do("remote Bob score " + (Score() - 1), "wait 3");
        Assert.StartsWith("Position: 1", TestGame.Label("Results/Body"));
        Assert.True(AchievementTriggerManager.Instance.ClutchFlagFinish);
        TestGame.NoException();
    }

    [Fact]
    public void KingScoresEachSecondInTheZoneAndTheZoneMoves()
    {
        Player player = Round(ModeType.KingOfHill, "Bob");
        Transform[] zones = RandomMatchmaker.Instance.gameMap.kingZones;
        Transform hill = RandomMatchmaker.Instance.kingOfTheHillMode.theHill.transform;
        // Finds which of the map's zones the hill stands on now, by comparing positions.
        int zone = System.Array.FindIndex(zones, z => z.position == hill.position);
        Assert.True(zone >= 0);
        // Bob entering starts the clock but scores nothing for us.
        player.Do("move Car-Bob Hill", "wait 1.5");
        Assert.Equal("Bob has entered the hill", TestGame.Label("GameUI/MessageLabel"));
        player.Do("move PhotonStuntCar(Clone) Hill", "wait 3.5");
        // Our car was in the zone for 3.5 s and scored 3, one point per full second.
        Assert.Equal(3, Score());
        player.Do("wait 25");
        Assert.Equal("The Zone has moved", TestGame.Label("GameUI/MessageLabel"));
        // The hill moves to the next of the four zones and wraps around, so zone 3 is followed by
        // zone 0.
        Assert.Equal(zones[(zone + 1) % 4].position, hill.position);
        int score = Score();
        player.Do("wait 3");
        // Our car stayed at the old zone, so no points are added once the hill has moved.
        Assert.Equal(score, Score());
        TestGame.NoException();
    }

    // Roles set as the master's pick and the remote clients would have them.
    static void Roles(Player player, PlayerState ours, string zombie)
    {
        // ResetZombie is tapped first. Our state is then set directly on the helper, and an
        // optional remote is made host zombie; the one-second wait lets the change apply.
        player.Do("tap ModeManagers ResetZombie");
        CustomPropertiesHelper.instance.state = ours;
        if (zombie != null)
            player.Do("remote " + zombie + " state HostZombie");
        player.Do("wait 1");
    }

    [Fact]
    public void InfectionPicksOneHostZombieAndItsTagsWinBeforeTheTimer()
    {
        Player player = Round(ModeType.InfectionMode, "Bob", "Ann");
        // The state property is unboxed as a byte, so it must be stored as one; exactly one player
        // gets the HostZombie state.
        int zombies = PhotonNetwork.playerList.Count(p => (byte)p.customProperties["state"] == (byte)PlayerState.HostZombie);
        Assert.Equal(1, zombies);
        // We become host zombie, and both remotes are set back to Survivor right after.
        Roles(player, PlayerState.HostZombie, null);
        player.Do("remote Bob state Survivor", "remote Ann state Survivor");
        // Bob touches our car and is then moved away. He shows the zombie effect, and we score one
        // tag.
        player.Do("move Car-Bob PhotonStuntCar(Clone)", "wait 1", "move Car-Bob 0 1 -40");
        Assert.True(GameObject.Find("Car-Bob").transform.Find("ZombieEffect").gameObject.activeSelf);
        Assert.Equal(1, Score());
        // The timer is still above 100 and no results are shown, so the round has not ended by
        // time.
        Assert.True(RandomMatchmaker.Instance.gameMode.modeTimer > 100);
        Assert.Null(GameObject.Find("Results"));
        // Tagging Ann, the last survivor, ends the round at once with a zombie win.
        player.Do("move Car-Ann PhotonStuntCar(Clone)", "wait 3");
        Assert.Equal("Zombies Win!\nYou: HostZombie\nCoins: 15\nBonus: 4", TestGame.Label("Results/Body"));
        TestGame.NoException();
    }

    [Fact]
    public void InfectionTagNeedsBothReportsWithinOneAndAHalfSeconds()
    {
        Player player = Round(ModeType.InfectionMode, "Bob");
        InfectionMode mode = RandomMatchmaker.Instance.infectionMode;
        // Successive reports for id 7 arrive at 10, 12, 13.4 and 20. Only 13.4 comes within 1.5 s
        // of the report before it (1.4 s after 12). 12 is 2 s after 10, and 20 is 6.6 s after
        // 13.4.
        Assert.False(mode.CheckCollisionList(7, 10));
        Assert.False(mode.CheckCollisionList(7, 12));
        Assert.True(mode.CheckCollisionList(7, 13.4));
        Assert.False(mode.CheckCollisionList(7, 20));
        Roles(player, PlayerState.Survivor, "Bob");
        // Bob's report alone does not tag us.
        PhotonView bob = GameObject.Find("Car-Bob").GetPhotonView(), ours = GameObject.Find("PhotonStuntCar(Clone)").GetPhotonView();
        // Bob's report is stamped three seconds before the current server time, and our side has
        // sent no matching report.
        PhotonServer.Rpc("Bob", bob.viewID, "ReceiveZombieHitTest", new Hashtable { { "playerHit", ours.viewID }, { "playerHitBy", bob.viewID }, { "hitTime", PhotonNetwork.time - 3 } });
        player.Do("wait 1");
        Assert.Equal(PlayerState.Survivor, CustomPropertiesHelper.instance.state);
        // The contact makes our own side report the hit, and that pair turns us into a Zombie.
        player.Do("move Car-Bob PhotonStuntCar(Clone)", "wait 1");
        Assert.Equal(PlayerState.Zombie, CustomPropertiesHelper.instance.state);
        Assert.True(ours.transform.Find("ZombieEffect").gameObject.activeSelf);
        Assert.Equal("You were tagged!", TestGame.Label("GameUI/MessageLabel"));
        TestGame.NoException();
    }

    [Fact]
    public void InfectionSuicideMakesASuicideZombieAndTheLastZombieLeavingEndsTheRound()
    {
        Player player = Round(ModeType.InfectionMode, "Bob", "Ann");
        Roles(player, PlayerState.Survivor, "Bob");
        // Dropping the car to y -60 counts as a suicide, which turns a Survivor into a
        // SuicideZombie.
        player.Do("move PhotonStuntCar(Clone) 0 -60 0", "wait 1");
        Assert.Equal(PlayerState.SuicideZombie, CustomPropertiesHelper.instance.state);
        Assert.Equal("Guest\ntagged for suicide!", TestGame.Label("GameUI/MessageLabel"));
        // A zombie's suicide changes nothing.
        player.Do("move PhotonStuntCar(Clone) 0 -60 0", "wait 1");
        Assert.Equal(PlayerState.SuicideZombie, CustomPropertiesHelper.instance.state);
        // We are made a Survivor again, so Bob's leaving removes the last zombie and ends the
        // round with a survivor win.
        Roles(player, PlayerState.Survivor, null);
        player.Do("leave Bob", "wait 3");
        Assert.Equal("Survivors Win!\nYou: Survivor\nCoins: 15\nBonus: 5", TestGame.Label("Results/Body"));
        // The balance equals the 15 coins on the results line.
        Assert.Equal(15, CurrencyManager.Instance.CheckBalance());
        TestGame.NoException();
    }
}
