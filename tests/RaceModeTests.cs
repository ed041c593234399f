/*
 * Tests for the race, endurance race, race battle, deathmatch and stunt modes. Play starts a
 * quick-play round with Bob joined and waits out the count down. Drive teleports our car onto
 * numbered checkpoint objects, one second apart. ArrowPointsAt checks that the target arrow is
 * shown and faces a given transform, and Equipped lists the projectile weapons currently equipped.
 * Scores are read from the mode panel label or from our Photon score.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;

public class RaceModeTests
{
    const string Car = "PhotonStuntCar(Clone)";

    // Quick play in that mode; Bob joins and the round starts after the ten second count down.
    static Player Play(ModeType mode)
    {
        return TestGame.QuickPlay(mode, "join Bob", "wait 12");
    }

    /// <summary>
    /// Casts the current map to RaceController, so this can only be used on race maps.
    /// </summary>
    static Transform[] CheckPoints { get { return ((RaceController)RandomMatchmaker.Instance.gameMap).CheckPoints; } }

    static Transform MyCar { get { return ControlScript.Instance.newVehicle.transform; } }

    static string Score { get { return TestGame.Label("ModePanel/PlayerScore"); } }

    static void Drive(Player player, params int[] checkPoints)
    {
        foreach (int i in checkPoints)
            player.Do("move " + Car + " CheckPoints" + i, "wait 1");
    }

    static void ArrowPointsAt(Transform target)
    {
        Transform arrow = TargetArrow.Instance.arrow.transform;
        Assert.True(arrow.gameObject.activeSelf);
        // The arrow's forward must match the unit direction to the target to within 0.01.
        Assert.True((arrow.forward - (target.position - arrow.position).normalized).magnitude < 0.01f);
    }

    static ProjectileWeapon[] Equipped()
    {
        return Object.FindObjectsOfType<ProjectileWeapon>().Where(w => w.equipped).ToArray();
    }

    [Fact]
    public void EnduranceRaceScoresCheckpointsInOrderAndRespawnsAtTheLastOne()
    {
        Player player = Play(ModeType.EnduranceRaceMode);

        // The mode's time limit is the map's endurance limit cut to an int.
        Assert.Equal((int)((RaceController)RandomMatchmaker.Instance.gameMap)._enduranceTimeLimit, RandomMatchmaker.Instance.enduranceRaceMode.TimeLimit);
        Assert.StartsWith("Time Left: 4:5", TestGame.Label("GameUI/TimeLabel"));
        ArrowPointsAt(CheckPoints[0]);
        // Checkpoint 1 taken before checkpoint 0 scores nothing; taking 0 and then 1 scores 2, so
        // order is enforced.
        Drive(player, 1);
        Assert.Equal("0 : Checkpoints", Score);
        Drive(player, 0, 1);
        Assert.Equal("2 : Checkpoints", Score);
        ArrowPointsAt(CheckPoints[2]);

        // Falling respawns the car at the last checkpoint taken. Only x and z are compared,
        // because the height can differ.
        player.Do("move " + Car + " 0 -60 0", "wait 0.5");
        Assert.Equal(CheckPoints[1].position.x, MyCar.position.x);
        Assert.Equal(CheckPoints[1].position.z, MyCar.position.z);
        TestGame.NoException();
    }

    [Fact]
    public void FirstToFinishARaceScoresItsTimeAndCutsTheClock()
    {
        Player player = Play(ModeType.RaceMode);

        ArrowPointsAt(CheckPoints[0]);
        // Passing checkpoints 0 to 2 leaves the seconds score at 0.
        Drive(player, 0, 1, 2);
        Assert.Equal("0 : Seconds", Score);
        Drive(player, 3);

        // Reaching checkpoint 3 finishes the race. The finish time of 4 to 6 s comes from the
        // one-second waits between checkpoints.
        Assert.InRange(RandomMatchmaker.Instance.raceMode.winnertime, 4, 6);
        Assert.Equal(RandomMatchmaker.Instance.raceMode.winnertime + " : Seconds", Score);
        // The first finish cuts the clock to 0:19, hides the arrow, and ends the game when that
        // runs out.
        Assert.Equal("Time Left: 0:19", TestGame.Label("GameUI/TimeLabel"));
        Assert.False(TargetArrow.Instance.arrow.activeSelf);
        player.Do("wait 20");
        Assert.NotNull(GameObject.Find("GameUI/GameOver"));
        TestGame.NoException();
    }

    [Fact]
    public void AfterAnotherPlayersFinishOursAddsTheGraceUsed()
    {
        Player player = Play(ModeType.RaceMode);
        player.Do("join Dee");
        Drive(player, 0, 1);

        // Bob finishes first with 40, which cuts the clock to 0:19.
        player.Do("remote Bob score 40", "rpc Bob RaceFinished Bob");
        Assert.Equal("Time Left: 0:19", TestGame.Label("GameUI/TimeLabel"));
        player.Do("wait 5");
        float left = RandomMatchmaker.Instance.raceMode.modeTimer;
        Drive(player, 2, 3);

        // Our score is Bob's 40 plus the grace used (20 less what was left 5 s in). The +3 allows
        // for the later waits. With 15 left that is 45 to 48.
        Assert.InRange(PhotonNetwork.player.GetScore(), (int)(40 + 20 - left), (int)(40 + 20 - left) + 3);
        // The fastest finisher ranks and is paid first; who did not finish comes last.
        Assert.Equal("40 - Bob\n" + PhotonNetwork.player.GetScore() + " - Guest\n0 - Dee", TestGame.Label("ModePanel/TopScores"));
        player.Do("wait 20");
        // We finish second, behind Bob, so the results show position 2.
        Assert.StartsWith("Position: 2\nCoins: 10", TestGame.Label("Results/Body"));
        Assert.Equal("Bob\n\n[8CF667]Guest[-]\n\nDee\n\n", TestGame.Label("Results/PlayersLable"));
        TestGame.NoException();
    }

    [Fact]
    public void RaceBattlePickupsSwitchTheWeaponAndBackslashFiresIt()
    {
        Player player = Play(ModeType.RaceBattleMode);
        RaceBattleMode mode = RandomMatchmaker.Instance.raceBattleMode;

        player.Do("move " + Car + " BallPickup", "wait 0.5");
        Assert.Equal(WeaponType.PROJECTILE, mode.weaponType);
        // The ball pickup switches to the projectile and equips one weapon that shoots forward.
        ProjectileWeapon ball = Assert.Single(Equipped());
        Assert.True(ball.ShootForward);
        player.Do("move " + Car + " 0 1 0", "move " + Car + " BallPickup", "wait 0.5");
        // Taking the same pickup again keeps the one ball rather than adding another.
        Assert.Same(ball, Assert.Single(Equipped()));

        player.Do("key backslash", "wait 1");
        Assert.Empty(Equipped());
        // The fired ball leaves the car (more than 40 away after 1 s) and is deactivated a few
        // seconds later.
        Assert.True(Vector3.Distance(ball.transform.position, MyCar.position) > 40);
        player.Do("wait 5");
        Assert.False(ball.gameObject.activeSelf);

        player.Do("move " + Car + " MinePickup", "wait 0.5");
        Assert.Equal(WeaponType.MINE, mode.weaponType);
        // A mine is equipped as a weapon that does not shoot forward.
        Assert.False(Assert.Single(Equipped()).ShootForward);
        player.Do("move " + Car + " NothingPickup", "wait 0.5");
        Assert.Equal(WeaponType.NONE, mode.weaponType);
        Assert.Empty(Equipped());
        // A mine after nothing equips one again.
        player.Do("move " + Car + " MinePickup", "wait 0.5");
        Assert.False(Assert.Single(Equipped()).ShootForward);
        TestGame.NoException();
    }

    [Fact]
    public void DeathmatchShotHitsAnotherCarForTheShooter()
    {
        Player player = Play(ModeType.DeathmatchMode);

        Assert.True(Assert.Single(Equipped()).ShootForward);
        // Places Bob 30 ahead along our car's forward. The invariant culture keeps a decimal point
        // in the numbers, whatever the system locale.
        Vector3 ahead = MyCar.position + MyCar.forward * 30;
        player.Do(string.Format(CultureInfo.InvariantCulture, "move Car-Bob {0} {1} {2}", ahead.x, ahead.y, ahead.z), "key backslash", "wait 2");

        // The hit is scored for us as the shooter, and Bob stays at 0.
        Assert.Equal("1 : Hits", Score);
        Assert.Equal("1 - Guest\n0 - Bob", TestGame.Label("ModePanel/TopScores"));
        TestGame.NoException();
    }

    [Fact]
    public void DeathmatchReloadsAndSwitchesToAtMostThreeMines()
    {
        Player player = Play(ModeType.DeathmatchMode);
        ShootingMode mode = RandomMatchmaker.Instance.shootingMode;

        // After two shots nothing is equipped at 4.5 s; a new forward weapon is equipped 1 s
        // later.
        player.Do("key backslash", "key backslash", "wait 4.5");
        Assert.Empty(Equipped());
        player.Do("wait 1");
        Assert.True(Assert.Single(Equipped()).ShootForward);

        player.Do("tap ModeManagers SwitchWeaponType");
        // Switching to mines sets the count to 3/3 and unequips the gun.
        Assert.Equal("3/3", TestGame.Label("GameUI/Weppon"));
        Assert.Empty(Equipped());
        for (int mine = 1; mine <= 3; mine++)
        {
            // A new mine is equipped after each 5.2 s wait, and each mine fired lowers the count
            // by one.
            player.Do("wait 5.2");
            Assert.False(Assert.Single(Equipped()).ShootForward);
            player.Do("key backslash");
            Assert.Equal(mine < 3 ? (3 - mine) + "/3" : "", TestGame.Label("GameUI/Weppon"));
        }
        // After the third mine the label is empty and the weapon type is back to projectile;
        // switching again leaves it there.
        Assert.Equal(WeaponType.PROJECTILE, mode.weaponType);
        player.Do("tap ModeManagers SwitchWeaponType");
        Assert.Equal(WeaponType.PROJECTILE, mode.weaponType);
        Assert.Equal("", TestGame.Label("GameUI/Weppon"));
        TestGame.NoException();
    }

    [Fact]
    public void StuntAirTimeCountsUpAndTheExactScoreIsSentAndSavedAtTheEnd()
    {
        Player player = Play(ModeType.StuntMode);

        player.Do("move " + Car + " 0 4 0", "wait 0.3");
        // A low drop shows the air time with a ×1 multiplier.
        Assert.Matches(@"^\d+ x1$", TestGame.Label("GameUI/AirLabel"));
        player.Do("wait 2");
        int small = (int)MyCar.GetComponent<VehicleParent>().score;
        Assert.InRange(small, 1, 100);
        // The panel shows the vehicle's score while our Photon score stays 0, since no score has
        // been sent yet.
        Assert.Equal(small + ": Points", Score);
        Assert.Equal(0, PhotonNetwork.player.GetScore());

        player.Do("move " + Car + " 0 40 0", "wait 2.5");
        // A high drop reaches the ×3 multiplier.
        Assert.Matches(@"^\d+ x3$", TestGame.Label("GameUI/AirLabel"));
        player.Do("wait 0.5");
        int total = (int)MyCar.GetComponent<VehicleParent>().score;
        int shown = int.Parse(Score.Split(':')[0]);
        // The sent score is already the full total, while the panel is still counting up between
        // the small score and the total.
        Assert.InRange(shown, small + 1, total - 1);
        Assert.Equal(total, PhotonNetwork.player.GetScore());
        player.Do("wait 4");
        // Four seconds later the panel has caught up to the total.
        Assert.Equal(total + ": Points", Score);

        player.Do("move " + Car + " 0 3 0", "wait 2");
        int end = (int)MyCar.GetComponent<VehicleParent>().score;
        Assert.InRange(end, total + 1, total + 100);
        // The score from the last jump is only on the vehicle and has not been sent yet.
        Assert.Equal(total, PhotonNetwork.player.GetScore());
        player.Do("wait 170");
        Assert.NotNull(GameObject.Find("GameUI/GameOver"));
        // At the end of the round the exact final score is sent and saved as the stunt best.
        Assert.Equal(end, PhotonNetwork.player.GetScore());
        Assert.Equal(end, SaveGameHandler.instance.GetScore("StuntBest"));
        TestGame.NoException();
    }
}
