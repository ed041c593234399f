/*
 * These tests check the round cycle that the matchmaker runs in a room: the lobby countdown, the
 * active round, the paid results, the next round on the next map, and the fall back to free roam
 * when players leave. Each test boots a game, drives it with typed lines such as "join", "remote",
 * "wait", "rpc" and "tap", and then reads UI labels, printed lines, the coin balance and the save
 * data. Round builds the shared start state, so most tests begin with a mode already active. One
 * test uses reflection to reach private matchmaker fields and check the mode pick directly.
 */
using System.Reflection;
using UnityEngine;

public class RoundTests
{
    /// <summary>
    /// The getter runs on every access, so M always follows the Instance that the latest Boot
    /// created, not one kept from an earlier test.
    /// </summary>
    static RandomMatchmaker M { get { return RandomMatchmaker.Instance; } }

    /// <summary>
    /// TestGame.Label calls GetComponent on the result of GameObject.Find. If the path names no
    /// object, the call throws and the test fails, instead of the label reading as null.
    /// </summary>
    static string Ui(string name)
    {
        return TestGame.Label(name);
    }

    // The master's room (King of the Hill by default); Bob (level 3) joins and the round starts after the count down.
    static Player Round(ModeType mode = ModeType.KingOfHill)
    {
        // The wait of 11 seconds covers the 10-second countdown that starts at Bob's join, plus
        // one second of margin, so ModeActive is checked after the start.
        Player p = TestGame.QuickPlay(mode, "join Bob", "remote Bob playerLevel 3", "wait 11");
        Assert.True(M.gameMode.ModeActive);
        return p;
    }

    /// <summary>
    /// Each Boot uses a new data folder, so the balance starts from an empty save and equals the
    /// sum of payouts made in the test.
    /// </summary>
    static int Coins { get { return (int)CurrencyManager.Instance.CheckBalance(); } }

    [Fact]
    public void AJoinAnnouncesTheLobbyModeOnTheNextMapAndStartsItTenSecondsLater()
    {
        // Before anyone joins, the room holds only us on the free-roam map. Its scene index is
        // kept so the test can check that the round loads the next index.
        Player p = TestGame.QuickPlay(ModeType.KingOfHill);
        int freeRoamMap = Application.loadedLevel;
        // One second into the 10-second countdown, the label reads 9.
        p.Do("join Bob", "wait 1");
        Assert.Equal("King of the Hill", Ui("GameUI/ModeLabel"));
        Assert.Equal("Starting in 9", Ui("GameUI/TimeLabel"));
        MapSelection map = M.gameMap.thisMap;
        Assert.True(TestGame.Printed("Starting KingOfHill In " + map));
        // The round's map is already loaded when the mode is announced, yet the mode is not active
        // and its panel does not exist yet.
        Assert.Equal(MapHolder.GetMapID(map), Application.loadedLevel);
        Assert.Equal(freeRoamMap + 1, Application.loadedLevel);
        Assert.False(M.gameMode.ModeActive);
        Assert.Null(GameObject.Find("GameUI/ModePanel"));

        // Eleven seconds after the join, the mode is active and the clock reads between 2:50 and
        // 2:59.
        p.Do("wait 10");
        Assert.True(M.gameMode.ModeActive);
        Assert.StartsWith("Time Left: 2:5", Ui("GameUI/TimeLabel"));
        // Both players start at zero, with the local player listed first.
        Assert.Equal("0 - Guest\n0 - Bob", Ui("ModePanel/TopScores"));
        TestGame.NoException();
    }

    [Fact]
    public void TheRoundEndsInPaidResultsAndTheNextRoundStartsOnTheNextMap()
    {
        Player p = Round();
        MapSelection map = M.gameMap.thisMap;
        PhotonNetwork.player.SetScore(12);
        // Four seconds on the clock and a five-second wait end the round inside the wait. The
        // GameOver banner appears first, and the results panel only after two more seconds.
        M.gameMode.modeTimer = 4;
        p.Do("remote Bob score 2", "wait 5");
        Assert.NotNull(GameObject.Find("GameUI/GameOver"));
        Assert.Null(GameObject.Find("UIRoot/Results"));
        p.Do("wait 2");
        // First by 10 in King of the Hill: 15 + 10 / 5, as coins and as XP.
        Assert.Equal("Position: 1\nCoins: 15\nBonus: 2", Ui("Results/Body"));
        // The local player's name carries the colour tag that highlights it in the lists.
        Assert.Equal("[8CF667]Guest[-]\n\nBob\n\n", Ui("Results/PlayersLable"));
        Assert.Equal(17, Coins);
        Assert.Equal("Coins: 17", Ui("LevelAndCreddits/Coins"));
        Assert.Equal(17, SaveGameHandler.instance.data.playerXP);
        // A first place also adds one each to the GameWon and PodiumFinish stats.
        Assert.Equal(1, SaveGameHandler.instance.GetScore("GameWon"));
        Assert.Equal(1, SaveGameHandler.instance.GetScore("PodiumFinish"));
        Assert.True(TestGame.Printed("Analytics event: Game Mode Ended | KingOfHill | " + map));
        // The master sees no ad at the results. In the late-joiner test, a non-master does.
        Assert.False(TestGame.Printed("Ad shown"));
        Assert.Equal("Next round in 20", Ui("Results/TimerLabel"));

        // The results stay up for 20 seconds: they are still shown after 19 and gone after 21,
        // when our score is back to 0 and the next countdown is running.
        p.Do("wait 19");
        Assert.NotNull(GameObject.Find("UIRoot/Results"));
        p.Do("wait 2");
        Assert.Null(GameObject.Find("UIRoot/Results"));
        Assert.Equal(0, PhotonNetwork.player.GetScore());
        Assert.StartsWith("Starting in ", Ui("GameUI/TimeLabel"));
        // The next map is the one after the current map in enum order, wrapping round. For
        // example, a round on Office is followed by one on ClassicMap.
        MapSelection next = map == MapSelection.Office ? MapSelection.ClassicMap : map + 1;
        Assert.True(TestGame.Printed("Results Finished now Starting KingOfHill In " + next));
        p.Do("wait 10");
        Assert.True(M.gameMode.ModeActive);
        Assert.Equal(next, M.gameMap.thisMap);
        TestGame.NoException();
    }

    [Fact]
    public void TheMenuButtonLeavesTheRoomAndTheMapAndTheNextQuickPlayStartsAfresh()
    {
        Player p = Round();
        // Escape opens the in-game menu, and the short wait lets it appear before BackToMenu is
        // tapped.
        p.Do("key escape", "wait 0.1", "tap GameUI BackToMenu", "wait 1");
        Assert.False(PhotonNetwork.inRoom);
        // We are out of the room, but the room list still shows a room with one player in it.
        Assert.Equal(1, PhotonNetwork.GetRoomList()[0].PlayerCount);
        Assert.Same(M.coinMode, M.gameMode);
        // Scene index 1 holds the lobby: the landing panel is shown, and neither the car nor the
        // game UI is left.
        Assert.Equal(1, Application.loadedLevel);
        Assert.Null(GameObject.Find("PhotonStuntCar(Clone)"));
        Assert.Null(GameObject.Find("UIRoot/GameUI"));
        Assert.NotNull(GameObject.Find("Lobby/LandingPanel"));
        Assert.Equal(MenuState.Landing, MainUIControler.Instance.GetState());
        Assert.True(TestGame.Printed("Ad shown"));

        // The second quick play makes a new room. Only Guest and Dee are in it, both scores start
        // at zero, and the active mode object is coinMode.
        p.Do("tap Managers ChangeServerMode StarMode", "tap Lobby QuickPlay", "wait 3", "join Dee", "wait 11");
        Assert.Equal(new[] { "Guest", "Dee" }, System.Array.ConvertAll(PhotonNetwork.playerList, pl => pl.name));
        Assert.True(M.coinMode.ModeActive);
        Assert.Equal("0 - Guest\n0 - Dee", Ui("ModePanel/TopScores"));
        TestGame.NoException();
    }

    [Fact]
    public void ALateJoinerFollowsTheMastersRoundAndSeesTheAdAtTheResults()
    {
        // Here the test joins Alice's room instead of making one. We are not master, so the round
        // state reaches us only through the late-join RPCs.
        Player p = TestGame.Boot();
        // The RPCs take the mode and the map as integer enum values, separated by a space.
        string round = (int)ModeType.KingOfHill + " " + (int)MapSelection.Farm;
        p.Do("room Alice KingOfHill 1 6", "tap Managers ChangeServerMode KingOfHill", "tap Lobby QuickPlay", "wait 1",
            "load " + MapHolder.GetMapID(MapSelection.Farm), "rpc Remote1 SetNextGameModeLate " + round, "rpc Remote1 SetNextGameModeTimerLate 4", "wait 1");
        Assert.False(PhotonNetwork.isMasterClient);
        Assert.Equal("King of the Hill", Ui("GameUI/ModeLabel"));
        Assert.Equal("Starting in 3", Ui("GameUI/TimeLabel"));
        p.Do("wait 3", "rpc Remote1 SetGameMode " + round, "rpc Remote1 SyncModeTimer 30", "wait 1");
        Assert.True(M.gameMode.ModeActive);
        Assert.Equal("Time Left: 0:28", Ui("GameUI/TimeLabel"));

        // The master ends the round by RPC, and this non-master shows the interstitial when the
        // results open.
        p.Do("rpc Remote1 EndCurrentGame false", "wait 3");
        Assert.True(TestGame.Printed("Ad shown: interstitial"));
        Assert.StartsWith("Position: 1", Ui("Results/Body"));
        // Only the master closes the results.
        p.Do("wait 21");
        Assert.NotNull(GameObject.Find("UIRoot/Results"));
        p.Do("rpc Remote1 RemoveResults");
        Assert.Null(GameObject.Find("UIRoot/Results"));
        // A synced timer of -1 from the master leaves us at the waiting message.
        p.Do("rpc Remote1 SyncModeTimer -1");
        Assert.Equal("Waiting for next round", Ui("GameUI/MessageLabel"));
        TestGame.NoException();
    }

    [Fact]
    public void EachRaceOfARoomIsWonAfresh()
    {
        Player p = Round(ModeType.RaceMode);
        // Two races in the same room check that finishing one leaves the next race startable and
        // winnable.
        for (int race = 0; race < 2; race++)
        {
            // The car is moved onto each checkpoint in turn, with two frames at each one so the
            // checkpoint can register it.
            foreach (Transform point in ((RaceController)M.gameMap).CheckPoints)
            {
                ControlScript.Instance.newVehicle.transform.position = point.position;
                p.Frames(2);
            }
            Assert.InRange(PhotonNetwork.player.GetScore(), 0, 3);
            Assert.InRange(M.gameMode.modeTimer, 19, 20);
            // After the last checkpoint the mode timer is at 19 to 20 seconds, and 53 more seconds
            // carry through to the next active race.
            p.Do("wait 53");
            Assert.True(M.gameMode.ModeActive);
        }
        TestGame.NoException();
    }

    [Fact]
    public void PlacesBelowFirstPayTenFiveAndOne()
    {
        Player p = Round();
        // Bob at 30, Carl at 20 and Dan at 10 put our scores of 25, 15 and 5 in second, third and
        // fourth place in turn.
        p.Do("join Carl", "join Dan", "remote Bob score 30", "remote Carl score 20", "remote Dan score 10");
        int[] scores = { 25, 15, 5 }, pay = { 10, 5, 1 };
        for (int i = 0; i < 3; i++)
        {
            int before = Coins;
            PhotonNetwork.player.SetScore(scores[i]);
            // ShowResults is called directly each time and pays each time, so the change in
            // balance is that place's pay.
            M.gameMode.ShowResults();
            Assert.Equal(pay[i], Coins - before);
            Assert.StartsWith("Position: " + (i + 2) + "\nCoins: " + pay[i], Ui("Results/Body"));
        }
        TestGame.NoException();
    }

    [Fact]
    public void ALonePlayerGoesBackToFreeRoamAfterTheResults()
    {
        Player p = Round();
        M.gameMode.modeTimer = 1;
        // With 1 second left the round ends inside the first wait. Bob then leaves during the
        // results, and when they close we are alone, so the game goes to free roam instead of
        // starting a round.
        p.Do("wait 4", "leave Bob", "wait 20");
        Assert.Null(GameObject.Find("UIRoot/Results"));
        Assert.Equal("Free Roam", Ui("GameUI/ModeLabel"));
        Assert.Same(M.coinMode, M.gameMode);
        Assert.False(M.gameMode.ModeActive);
        Assert.False(TestGame.Printed("Results Finished"));
        TestGame.NoException();
    }

    [Fact]
    public void ALeaverMidRoundLeavesFreeRoamWithoutScoresPlaneOrCrate()
    {
        Player p = Round();
        // With the drop flag set and 100 seconds on the clock, a cargo plane and a crate appear
        // within 9 seconds while the round is still running.
        M.BonusDrop = true;
        M.gameMode.modeTimer = 100;
        PhotonNetwork.player.SetScore(4);
        p.Do("wait 9");
        Assert.NotNull(GameObject.FindGameObjectWithTag("CargoPlane"));
        Assert.NotNull(GameObject.FindGameObjectWithTag("BonusCrate"));
        // Bob leaving mid-round switches us to free roam. It clears our score and removes both the
        // plane and the crate.
        p.Do("leave Bob", "wait 1");
        Assert.Equal("Free Roam", Ui("GameUI/ModeLabel"));
        Assert.Equal(0, PhotonNetwork.player.GetScore());
        Assert.False(M.gameMode.ModeActive);
        Assert.Null(GameObject.FindGameObjectWithTag("CargoPlane"));
        Assert.Null(GameObject.FindGameObjectWithTag("BonusCrate"));
        TestGame.NoException();
    }

    [Fact]
    public void TheDroppedCratePaysWhoeverTouchesItAndTheOthersMissIt()
    {
        Player p = Round();
        M.BonusDrop = true;
        M.gameMode.modeTimer = 100;
        p.Do("wait 9");
        // Moving the crate onto our car collects it. The reward is read from the message, where
        // the third word of "You won 20 coins!" is "20".
        p.Do("move Crate(Clone) PhotonStuntCar(Clone)", "wait 0.1");
        string won = Ui("GameUI/MessageLabel");
        Assert.Matches("^You won (10|20|50) coins!$", won);
        int reward = int.Parse(won.Split(' ')[2]);
        // Starting from an empty save, the balance and the XP both equal the reward.
        Assert.Equal(reward, Coins);
        Assert.Equal(reward, SaveGameHandler.instance.data.playerXP);
        Assert.Equal(1, SaveGameHandler.instance.GetScore("BonusDropsCollected"));
        p.Do("wait 2");
        Assert.Null(GameObject.FindGameObjectWithTag("BonusCrate"));

        // The next drop Bob takes first: the crate goes a second later and we missed it.
        M.BonusDrop = true;
        p.Do("wait 9");
        Assert.NotNull(GameObject.FindGameObjectWithTag("BonusCrate"));
        // Bob's ReduceDropTimer RPC takes the crate away, and our balance is left at the first
        // reward.
        p.Do("rpc Bob ReduceDropTimer", "wait 2");
        Assert.Null(GameObject.FindGameObjectWithTag("BonusCrate"));
        Assert.Equal("You missed the drop!", Ui("GameUI/MessageLabel"));
        Assert.Equal(reward, Coins);
        TestGame.NoException();
    }

    [Fact]
    public void ARandomRoomNeverPlaysAModeThreeTimesRunning()
    {
        TestGame.Boot();
        // GetRandomMode and both counters are private. lastMode is set to StarMode, and
        // lastModeCounter is then set to 1 and to 2 in turn.
        MethodInfo pick = typeof(RandomMatchmaker).GetMethod("GetRandomMode", BindingFlags.NonPublic | BindingFlags.Instance);
        typeof(RandomMatchmaker).GetField("lastMode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(M, ModeType.StarMode);
        FieldInfo count = typeof(RandomMatchmaker).GetField("lastModeCounter", BindingFlags.NonPublic | BindingFlags.Instance);
        bool[] seen = new bool[2];
        for (int run = 1; run <= 2; run++)
        {
            count.SetValue(M, run);
            // Sixty draws for each counter value show that StarMode can still come up after one
            // StarMode round, but never after two.
            for (int i = 0; i < 60; i++)
                seen[run - 1] |= (ModeType)pick.Invoke(M, null) == ModeType.StarMode;
        }
        Assert.True(seen[0]);
        Assert.False(seen[1]);
    }

    [Fact]
    public void TheMapRotationRunsOnAndWrapsAfterTheOffice()
    {
        TestGame.Boot();
        MapHolder maps = M.mapList;
        // Each GetRandomMap returns the map that follows the one before it. getNextMapName, called
        // first, names the map that is then returned: "Fog Arena" for ClassicMap and "Office" for
        // Office.
        MapSelection last = maps.GetRandomMap();
        for (int i = 0; i < 15; i++)
        {
            string name = maps.getNextMapName();
            MapSelection map = maps.GetRandomMap();
            Assert.Equal(last == MapSelection.Office ? MapSelection.ClassicMap : last + 1, map);
            if (map == MapSelection.ClassicMap)
                Assert.Equal("Fog Arena", name);
            if (map == MapSelection.Office)
                Assert.Equal("Office", name);
            last = map;
        }
    }

    [Fact]
    public void ScoreTextsListThePlayersAndFollowScoreChanges()
    {
        Player p = Round();
        BaseMode mode = M.gameMode;
        // The score list has a heading with the mode name, then one line per player with score,
        // name and level.
        Assert.Equal("King of the Hill- Players:\n0 - Guest [Lv1]\n0 - Bob [Lv3]", mode.GetScorelist());
        p.Do("remote Bob score 5", "wait 1");
        // After Bob scores 5, the top scores are sorted high to low. Our own panel shows our score
        // with the "Seconds" unit.
        Assert.Equal("5 - Bob\n0 - Guest", Ui("ModePanel/TopScores"));
        Assert.Equal("0 : Seconds", Ui("ModePanel/PlayerScore"));

        // Escape opens the score menu, whose position, name and score columns follow the ranking,
        // with our row highlighted.
        p.Do("key escape");
        Assert.Equal("1\n\n[8CF667]2[-]\n\n", Ui("ScoreMenu/ScoreMenuPos"));
        Assert.Equal("Bob\n\n[8CF667]Guest[-]\n\n", Ui("ScoreMenu/ScoreMenuPlayers"));
        Assert.Equal("5\n\n[8CF667]0[-]\n\n", Ui("ScoreMenu/ScoreMenuScore"));

        // GetTime drops the fraction, so 125.7 seconds reads 2:05. At zero it gives only "0:00",
        // without the prefix.
        mode.modeTimer = 125.7f;
        Assert.Equal("Time Left: 2:05", mode.GetTime());
        mode.modeTimer = 0;
        Assert.Equal("0:00", mode.GetTime());
        TestGame.NoException();
    }
}
