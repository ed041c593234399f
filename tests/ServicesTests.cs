/*
 * These tests check the game's links to outside services through the lines it prints: interstitial
 * and rewarded-video ads, the premium purchase, Google Play sign-in, leaderboards and
 * achievements, OneSignal tags, analytics, and the store and more-games links. Each test boots in
 * a fresh folder, or boots twice on one folder to see what a restart keeps, then drives the game
 * with typed lines. Count tallies printed lines, so a test can tell one show from two.
 */
using System;
using UnityEngine;

public class ServicesTests
{
    /// <summary>
    /// Count matches substrings, so it also counts longer lines that contain the text.
    /// </summary>
    static int Count(string text)
    {
        return TestGame.Lines.FindAll(l => l.Contains(text)).Count;
    }

    [Fact]
    public void FreeBuildShowsTheInterstitialOnBackToMenuThenReloadsIt()
    {
        Player player = TestGame.Boot();
        // The free build preloads an interstitial at boot.
        Assert.True(TestGame.Printed("Add loaded"));
        player.Do("tap Lobby QuickPlay", "wait 3");
        // Clearing the lines after quick play leaves only what leaving the room prints.
        TestGame.Lines.Clear();

        player.Do("tap ControlScript BacktoMenu", "wait 1");

        // Going back to the menu shows one interstitial and loads the next one.
        Assert.Equal(1, Count("Ad shown: interstitial"));
        Assert.True(TestGame.Printed("Add loaded"));
        // The ad pauses the app; ShowingAdvert keeps that pause from dropping the connection.
        Assert.True(PhotonNetwork.connected);
        Assert.False(PhotonController.Instance.ShowingAdvert);
        Assert.Null(GameObject.Find("Notifications/Notification"));

        // The rewarded video pays out one coin.
        player.Do("tap ControlScript LoadVideoAd", "wait 1");
        Assert.Equal(1, Count("Ad shown: rewarded video"));
        Assert.True(TestGame.Printed("User rewarded with: 1 coins"));
        TestGame.NoException();
    }

    [Fact]
    public void AShowBeforeTheLoadCompletesShowsOnLoadAndKeepsTheRoom()
    {
        Player player = TestGame.Boot();
        player.Do("tap Lobby QuickPlay", "wait 3");
        TestGame.Lines.Clear();

        // The first show uses the preloaded ad; the second comes before its replacement loaded.
        FogAdmob.Instance.ShowInterstitialAd();
        // The second show finds nothing loaded and prints "Not Loaded". It is shown once the
        // replacement finishes loading a second later, and the room is kept through both pauses.
        FogAdmob.Instance.ShowInterstitialAd();
        Assert.Equal(1, Count("Ad shown: interstitial"));
        Assert.True(TestGame.Printed("Not Loaded"));
        player.Do("wait 1");

        Assert.Equal(2, Count("Ad shown: interstitial"));
        Assert.True(PhotonNetwork.inRoom);
        Assert.False(TestGame.Printed("Disconnected"));
        TestGame.NoException();
    }

    [Fact]
    public void PremiumUnlockIsOnlyBoughtFromAPayingStoreAndSkipsEveryAd()
    {
        string folder = TestGame.NewFolder();
        Player player = TestGame.Boot(folder);
        // By default the store does not pay, so the purchase shows a failure notice and premium
        // stays off.
        player.Do("tap UIRoot GoToShop", "tap UIRoot/Shop Buy UnlockedPremiumVersion", "wait 1");
        Assert.Equal("In-app purchase Failed", TestGame.Note("Title"));
        Assert.False(ControlScript.Instance.IsPremium);

        Unibiller.StorePays = true;
        // With StorePays set, the same purchase succeeds and turns premium on.
        player.Do("tap UIRoot/Shop Buy UnlockedPremiumVersion", "wait 1");
        Assert.Equal("Congratulations", TestGame.Note("Title"));
        Assert.True(ControlScript.Instance.IsPremium);
        player.Do("tap Lobby QuickPlay", "wait 3");
        TestGame.Lines.Clear();
        // Leaving a round as a premium player shows no ad.
        player.Do("tap ControlScript BacktoMenu", "wait 1");
        Assert.False(TestGame.Printed("Ad shown"));

        // The unlock is kept in the save: a restart loads no advert at all.
        TestGame.Boot(folder);
        Assert.True(ControlScript.Instance.unlockedPremiumVersion);
        Assert.False(TestGame.Printed("Add loaded"));
        Assert.NotNull(GameObject.Find("LandingPanel/PremiumLanding"));
        TestGame.NoException();
    }

    [Fact]
    public void GooglePlaySignsInTakesTheNameShowsLeaderboardsAndSignsOut()
    {
        Player player = TestGame.Boot();
        player.Do("tap UIRoot GoToOptions");
        Assert.StartsWith("Login to Google Play", TestGame.Label("GooglePlay/LoginText"));

        // Sign-in takes the name from Environment.UserName and saves it as the player name.
        player.Do("tap GooglePlay LoginGooglePlay", "wait 1");
        string user = Environment.UserName;
        Assert.Equal("Logged in as " + user, TestGame.Label("GooglePlay/LoginText"));
        Assert.Equal(user, SaveGameHandler.instance.GetPlayerName());

        // While signed in, ShowLeaderboard shows the board and the Google Play menu is open.
        player.Do("tap GooglePlay LoginGooglePlay", "tap GooglePlay ShowLeaderboard LEADERBOARD_ID_COIN_BEST");
        Assert.NotNull(GameObject.Find("UIRoot/GooglePlayMenu"));
        Assert.True(TestGame.Printed("Leaderboard shown: LEADERBOARD_ID_COIN_BEST"));

        // After logout, ShowLeaderboard prints nothing, but OpenLeaderBoard still shows its board.
        player.Do("tap GooglePlay Logout", "tap GooglePlay ShowLeaderboard LB2", "tap GooglePlay OpenLeaderBoard LB3");
        Assert.StartsWith("Login to Google Play", TestGame.Label("GooglePlay/LoginText"));
        Assert.False(TestGame.Printed("LB2"));
        Assert.True(TestGame.Printed("Leaderboard shown: LB3"));
        player.Do("tap UIRoot GoToLanding");
        // The landing panel shows the saved name at level 1.
        Assert.Equal(user + " [LV1]", TestGame.Label("LevelAndCreddits/NameAndLevel"));
        TestGame.NoException();
    }

    [Fact]
    public void OnlyScoresWithALeaderboardIdAreUploadedWhenSignedIn()
    {
        Player player = TestGame.Boot();
        SaveGameHandler save = SaveGameHandler.instance;
        // Before sign-in, even a CoinBest score posts nothing.
        save.SetScore("CoinBest", 4, true);
        Assert.False(TestGame.Printed("Leaderboard post"));

        player.Do("tap UIRoot GoToOptions", "tap GooglePlay LoginGooglePlay", "wait 1");
        // Once signed in, CoinBest posts 7 but not the lower 5 that follows. FlagBest with false
        // as its last argument posts nothing, and neither does InfectionZombieTags. Each CoinWins
        // increment posts the new total, first 1 and then 2.
        save.SetScore("CoinBest", 7, true);
        save.SetScore("CoinBest", 5, true);
        save.SetScore("FlagBest", 9, true, false);
        save.IncrementScore("InfectionZombieTags", 1);
        save.IncrementScore("CoinWins", 1);
        save.IncrementScore("CoinWins", 1);
        Assert.Equal(new[] { "Leaderboard post: LEADERBOARD_ID_COIN_BEST 7", "Leaderboard post: LEADERBOARD_ID_COIN_WINS 1", "Leaderboard post: LEADERBOARD_ID_COIN_WINS 2" },
            TestGame.Lines.FindAll(l => l.StartsWith("Leaderboard post")));

        AchievementTriggerManager.Instance.HitTrigger("Just The Way I Like It");
        // A second hit on the same trigger does not report its progress again.
        AchievementTriggerManager.Instance.HitTrigger("Just The Way I Like It");
        Assert.Equal(1, Count("Achievement progress: Just The Way I Like It 100"));
        TestGame.NoException();
    }

    [Fact]
    public void AStarsRoundUploadsItsBestAndWin()
    {
        Player player = TestGame.Boot();
        player.Do("tap UIRoot GoToOptions", "tap GooglePlay LoginGooglePlay", "wait 1", "tap UIRoot GoToLanding");
        // A StarMode round against an idle Bob runs to its end within 200 seconds, posting the
        // best score and a first win.
        player.Do("tap Managers ChangeServerMode StarMode", "tap Lobby QuickPlay", "wait 3", "join Bob", "remote Bob state Idle", "wait 200");

        Assert.True(TestGame.Printed("Leaderboard post: LEADERBOARD_ID_COIN_BEST"));
        Assert.True(TestGame.Printed("Leaderboard post: LEADERBOARD_ID_COIN_WINS 1"));
        Assert.True(TestGame.Printed("Analytics event: Game Mode Ended | StarMode"));
        TestGame.NoException();
    }

    [Fact]
    public void AmazonBuildHidesGooglePlayAndEveryEntryReturnsEarly()
    {
        // amazonVersion is set before Start, so notifications are stored as Disabled, no OneSignal
        // tag is sent, and more-games opens the Amazon store.
        Player player = TestGame.Boot(null, () => ControlScript.Instance.amazonVersion = true);
        Assert.Equal("Disabled", PlayerPrefs.GetString("Notifications"));
        Assert.False(TestGame.Printed("OneSignal tag"));
        player.Do("tap ControlScript MoreGamesMainMenu");
        Assert.True(TestGame.Printed("OpenURL: amzn://apps/android?s=ExampleGames"));

        player.Do("tap UIRoot GoToOptions");
        Assert.Null(GameObject.Find("Lobby/GooglePlay"));
        // Even after authenticating, score uploads and achievements print nothing on this build.
        Social.localUser.Authenticate(ok => { });
        player.Do("wait 1");
        GooglePlayManager.UploadScore("LEADERBOARD_ID_COIN_BEST", 5);
        GooglePlayManager.GiveAchievement("A");
        Assert.False(TestGame.Printed("Leaderboard post"));
        Assert.False(TestGame.Printed("Achievement progress"));
        TestGame.NoException();
    }

    [Fact]
    public void OneSignalTagsOnFirstLaunchOnlyAndTestTagsWhenSet()
    {
        string folder = TestGame.NewFolder();
        // A first launch in a new folder tags Notifications as Enabled.
        TestGame.Boot(folder);
        Assert.Equal(new[] { "OneSignal tag: Notifications = Enabled" }, TestGame.Lines.FindAll(l => l.StartsWith("OneSignal")));
        Assert.Equal("Enabled", PlayerPrefs.GetString("Notifications"));

        // A second boot on the same folder sends no Notifications tag again, and TestNotifications
        // adds the two test tags.
        TestGame.Boot(folder, () => ControlScript.Instance.TestNotifications = true);
        Assert.Equal(new[] { "OneSignal tag: Testing2 = True", "OneSignal tag: UITest = FU" }, TestGame.Lines.FindAll(l => l.StartsWith("OneSignal")));
        TestGame.NoException();
    }

    [Fact]
    public void AnalyticsAndTheMoreGamesAndAdLinks()
    {
        Player player = TestGame.Boot();
        // MoreGamesGameOver and IASMainMenu both open the more-games page, hence the count of 2.
        // Only the game-over click is logged, and with no adURL set, no ad click is logged.
        player.Do("tap UIRoot GoToGarage", "tap ControlScript MoreGamesGameOver", "tap ControlScript IASMainMenu");
        Assert.True(TestGame.Printed("Analytics screen: Garage"));
        string more = "OpenURL: https://play.google.com/store/apps/developer?id=ExampleGames";
        Assert.Equal(2, Count(more));
        Assert.Equal(1, Count("Analytics event: More Games | ButtonClicked | Game Over"));
        Assert.False(TestGame.Printed("Internal Advertisements"));

        ControlScript.Instance.adURL = "https://ads.example/x";
        // Once adURL is set, IASGameOver opens it and logs it together with the screen name.
        player.Do("tap ControlScript IASGameOver");
        Assert.True(TestGame.Printed("OpenURL: https://ads.example/x"));
        Assert.True(TestGame.Printed("Analytics event: Internal Advertisements | AdClicked | https://ads.example/x - Game Over"));

        player.Do("tap Lobby QuickPlay", "wait 3");
        // Starting a quick play logs a Started Game event carrying the vehicle fields.
        Assert.True(TestGame.Printed("Analytics event: Started Game | StuntCar | White - basic | -1"));
        TestGame.NoException();
    }

    [Fact]
    public void RestoreTransactionsAnswersAndQuitConfirmQuits()
    {
        Player player = TestGame.Boot();
        // Restoring transactions answers with a notice, and QuitConfirm ends the run.
        player.Do("tap UIRoot GoToShop", "tap UIRoot RestoreTransactions", "wait 1");
        Assert.Equal("Transactions Restored", TestGame.Note("Title"));
        Assert.Equal("Your purchases have been restored.", TestGame.Note("MainBody"));

        player.Do("tap ControlScript QuitConfirm");
        Assert.True(player.Ended);
        TestGame.NoException();
    }
}
