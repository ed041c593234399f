/*
 * Checks the menu screens: which panels each screen shows, the escape key's way back, the coin and
 * level labels, the notification popups and their queue, reconnection, the rate prompt, saved
 * settings, first-login naming and the free-coins button. Shows asserts that, among all watched
 * panels, exactly the named ones can be found; NoteOpen tells whether a notification popup is up.
 * Tests drive the game with Player.Do script steps and read state from singletons, PlayerPrefs and
 * label text. Those that reboot with the same folder check what a restart keeps.
 */
using System;
using UnityEngine;
using Hits = MoreGamers.Analytics;

public class MenuTests
{
    static readonly string[] Panels = { "LandingPanel", "ServerPanel", "SinglePlayer", "GaragePanel", "Customise", "UIRoot/Shop", "UIRoot/Options", "UIRoot/Achievements", "GameUI" };

    static void Shows(params string[] open)
    {
        foreach (string panel in Panels)
            Assert.True((GameObject.Find(panel) != null) == Array.IndexOf(open, panel) >= 0, panel);
    }

    static bool NoteOpen => GameObject.Find("Notification") != null;

    [Fact]
    public void EachScreenShowsOnlyItsPanelAndPlaysTheTitleMusic()
    {
        Player player = TestGame.Boot();
        // GoTo method, MenuState, screen hit, panel.
        string[] screens = { "Lobby Lobby Lobby ServerPanel", "SinglePlayer Single Single SinglePlayer", "Garage Garage Garage GaragePanel",
            "Customise Customise Customise Customise", "Shop Shop Shop UIRoot/Shop", "Options Options Options UIRoot/Options",
            "Achievement Achievement AchievementMenu UIRoot/Achievements", "Landing Landing Landing LandingPanel" };
        // Each entry splits on spaces into its four parts. The Achievement screen's hit is
        // AchievementMenu, unlike its state.
        foreach (string[] s in Array.ConvertAll(screens, x => x.Split(' ')))
        {
            player.Do("tap UIRoot GoTo" + s[0]);
            Shows(s[3]);
            Assert.Equal(s[1], MainUIControler.Instance.GetState().ToString());
            // The latest analytics hit must name the screen just opened.
            Assert.Equal("Analytics screen: " + s[2], Hits.Hits[Hits.Hits.Count - 1]);
            // The side bar stays on every menu screen.
            Assert.NotNull(GameObject.Find("SideBar"));
        }
        // The title music is still playing and looping after all the menu screens.
        AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal("TitleScreen", music.clip.name);

        // GoToIngame true enters multiplayer play, which hides the side bar.
        player.Do("tap UIRoot GoToIngame true");
        Shows("GameUI");
        Assert.Null(GameObject.Find("SideBar"));
        Assert.Equal(MenuState.MultiplayerIngame, MainUIControler.Instance.GetState());
        TestGame.NoException();
    }

    [Fact]
    public void EscapeWalksBackAndOnlyOkQuits()
    {
        Player player = TestGame.Boot();
        // Escape walks back from Customise to Garage, then Lobby, then Landing, and on the landing
        // screen it asks to quit.
        player.Do("tap UIRoot GoToCustomise", "key escape");
        Assert.Equal(MenuState.Garage, MainUIControler.Instance.GetState());
        player.Do("key escape");
        Assert.Equal(MenuState.Lobby, MainUIControler.Instance.GetState());
        player.Do("key escape");
        Shows("LandingPanel");
        player.Do("key escape");
        Assert.Equal("Do you want to quit?", TestGame.Note("MainBody"));
        // A popup takes the key: it closes, the screen stays.
        player.Do("key escape");
        Assert.False(NoteOpen);
        Assert.Equal(MenuState.Landing, MainUIControler.Instance.GetState());
        // The quit popup's right button keeps the game running, and the popup closes.
        player.Do("key escape", "tap Notification RightButtonEvent");
        Assert.False(NoteOpen || player.Ended);
        // In game, escape opens the pause menu instead.
        player.Do("tap UIRoot GoToIngame false", "key escape");
        Assert.NotNull(GameObject.Find("GameUI/PauseMenu"));
        // From the single-player screen, escape leads to a popup whose left button ends the game.
        player.Do("tap UIRoot GoToSinglePlayer", "key escape", "tap Notification LeftButtonEvent");
        Assert.True(player.Ended);
        TestGame.NoException();
    }

    [Fact]
    public void CoinAndLevelLabelsFollowTheSave()
    {
        Player player = TestGame.Boot();
        Assert.Equal("Guest [LV1]", TestGame.Label("NameAndLevel"));
        // The labels are read after 0.1 s, once they have picked up the changed save.
        CurrencyManager.Instance.Deposit(250);
        SaveGameHandler.instance.data.playerLevel = 4;
        SaveGameHandler.instance.SetPlayerName("Sam");
        player.Do("wait 0.1");
        Assert.Equal("Coins: 250", TestGame.Label("Coins"));
        Assert.Equal("Sam [LV4]", TestGame.Label("NameAndLevel"));
        TestGame.NoException();
    }

    [Fact]
    public void PopupsShowTheirTextsAndCloseOnTheirButtons()
    {
        Player player = TestGame.Boot();
        // Script arguments are split on spaces, hence the underscore in Try_again.
        player.Do("tap UIRoot OpenError Oops Try_again");
        Assert.Equal("Oops", TestGame.Note("Title"));
        Assert.Equal("Try_again", TestGame.Note("SubBody"));
        player.Do("tap Notification FullButtonEvent");
        Assert.False(NoteOpen);
        // A loading popup has a spinner and no close button.
        player.Do("tap UIRoot SetLoading true Joining");
        Assert.Equal("Loading", TestGame.Note("Title"));
        Assert.NotNull(GameObject.Find("Notification/LoadingIcon"));
        Assert.Null(GameObject.Find("Notification/CloseButton"));
        player.Do("tap UIRoot SetLoading false");
        Assert.False(NoteOpen);
        // A push note with true and 50 shows the amount and spawns a coin model.
        player.Do("tap UIRoot ShowPushNote Hello true 50");
        Assert.Equal("Hello", TestGame.Note("MainBody"));
        Assert.Equal("50", TestGame.Note("SubBody"));
        Assert.NotNull(GameObject.Find("Prfablocation/CoinModel(Clone)"));
        // The arguments are the reward, the day and tomorrow's reward; 500 0 0 gives the final-day
        // text.
        player.Do("tap UIRoot OpenDailyLogin 100 2 150");
        Assert.Equal(" Day 2 Reward: 100 cr", TestGame.Note("MainBody"));
        Assert.Equal(" Come back tomorrow for 150 credits!", TestGame.Note("SubBody"));
        player.Do("tap UIRoot OpenDailyLogin 500 0 0");
        Assert.Equal("Final Day  Reward: 500 cr", TestGame.Note("MainBody"));
        player.Do("tap UIRoot OpenHourLogin 25");
        Assert.Equal(" Come back in an hour for another 25 credits!", TestGame.Note("SubBody"));
        player.Do("tap Notification Close");

        // The right button dismisses the confirmation without running its action, and the left
        // button runs it once.
        int ran = 0;
        MainUIControler.Instance.OpenConformation("Reset?", () => ran++);
        player.Do("tap Notification RightButtonEvent");
        Assert.Equal(0, ran);
        MainUIControler.Instance.OpenConformation("Reset?", () => ran++);
        Assert.Equal("Are you sure", TestGame.Note("Title"));
        player.Do("tap Notification LeftButtonEvent");
        Assert.Equal(1, ran);
        TestGame.NoException();
    }

    [Fact]
    public void ReconnectFinishesByItsState()
    {
        Player player = TestGame.Boot();
        // Quick play while the server is unreachable: tried again every 3 s until it answers.
        player.Do("network off", "tap Lobby QuickPlay", "wait 4");
        Assert.Equal("Trying to reconnect!", TestGame.Note("Title"));
        Assert.Equal("No connection. Trying again in 3 seconds...", TestGame.Note("SubBody"));
        // The next 3 s retry finds the server and joins, which closes the popup.
        player.Do("network on", "wait 3");
        Assert.True(PhotonNetwork.inRoom);
        Assert.False(NoteOpen);

        player = TestGame.Boot();
        // The room list asked for while the connection is down opens when it is back.
        player.Do("tap UIRoot GoToLobby", "tap ControlScript RefreshServer");
        GameObject grid = GameObject.Find("ServerPanel").transform.Find("LobbyList/View/RoomGrid").gameObject;
        // Records the grid's state, so the check only needs it to change.
        bool listed = grid.activeSelf;
        player.Do("tap Lobby RoomListTrigger");
        Assert.True(NoteOpen);
        player.Do("wait 1");
        Assert.NotEqual(listed, grid.activeSelf);
        Assert.False(NoteOpen);
        // Finishing a QuickPlayLobby reconnect leaves a popup open.
        player.Do("tap UIRoot OpenReconnection Wait QuickPlayLobby", "tap UIRoot FinishReconnection");
        Assert.True(NoteOpen);
        // A closed popup cancels the reconnect: nothing joins afterwards.
        player.Do("tap UIRoot OpenReconnection Wait QuickPlay", "key escape", "tap UIRoot FinishReconnection", "wait 1");
        Assert.False(PhotonNetwork.inRoom || TestGame.Printed("CONNECTING TO QUICKPLAY"));
        TestGame.NoException();
    }

    [Fact]
    public void LevelUpAsksToRateAndRemembersTheAnswer()
    {
        Player player = TestGame.Boot();
        // A closed not-enough-credits popup (its left button blue for the shop) comes first.
        player.Do("tap UIRoot GoToGarage", "wait 1", "tap 003 ButtonPresed", "tap Notification LeftButtonEvent", "tap Notification RightButtonEvent");
        // 100 XP is one level. The left button of its popup leads to the rate prompt, whose right
        // button stores RateUsReminder 2.
        player.Do("tap ControlScript GiveEXP 100");
        Assert.Equal("LEVEL UP!", TestGame.Note("Title"));
        player.Do("tap Notification LeftButtonEvent");
        Assert.Equal("Rate Us", TestGame.Note("Title"));
        player.Do("tap Notification RightButtonEvent");
        Assert.Equal(2, PlayerPrefs.GetInt("RateUsReminder"));
        // 200 more XP gives the next level. Pressing left twice accepts the rating, which stores 3
        // and opens the store page.
        player.Do("tap ControlScript GiveEXP 200", "tap Notification LeftButtonEvent", "tap Notification LeftButtonEvent");
        Assert.Equal(3, PlayerPrefs.GetInt("RateUsReminder"));
        Assert.True(TestGame.Printed("OpenURL: market://details?id=com.example.StuntCarDrivingSimulator"));
        Assert.False(NoteOpen);
        // Never asked again.
        player.Do("tap ControlScript GiveEXP 300");
        Assert.False(NoteOpen);
        // 100, 200 and 300 XP each raise one level, from 1 to 4.
        Assert.Equal("Guest [LV4]", TestGame.Label("NameAndLevel"));
        TestGame.NoException();
    }

    [Fact]
    public void AchievementPopupsComeOneAfterAnother()
    {
        Player player = TestGame.Boot();
        // The two achievements queue behind the open error popup and show one at a time as each
        // closes.
        player.Do("tap UIRoot OpenError A B", "tap ControlScript HitTrigger FirstWin", "tap ControlScript HitTrigger Podium");
        Assert.Equal("A", TestGame.Note("Title"));
        player.Do("key escape");
        Assert.Equal("Achievement Unlocked!\nFirstWin", TestGame.Note("MainBody"));
        player.Do("tap Notification FullButtonEvent");
        Assert.Equal("Achievement Unlocked!\nPodium", TestGame.Note("MainBody"));
        player.Do("key escape");
        Assert.False(NoteOpen);
        // Escape that closes a popup leaves the screen where it was.
        Assert.Equal(MenuState.Landing, MainUIControler.Instance.GetState());
        TestGame.NoException();
    }

    [Fact]
    public void SettingsToggleAndAreKept()
    {
        string folder = TestGame.NewFolder();
        Player player = TestGame.Boot(folder);
        // Graphics toggles between 0 and 2, as the second boot shows.
        player.Do("tap ControlScript GraphicsToggle");
        Assert.Equal(0, PlayerPrefs.GetInt("GraphicsLevel"));
        player.Do("tap ControlScript SoundToggle");
        // Sound toggles the listener volume between 0 and 1, and after two toggles AudioLevel is
        // saved as 1.
        Assert.Equal(0, AudioListener.volume);
        player.Do("tap ControlScript SoundToggle");
        Assert.Equal(1, AudioListener.volume);
        player.Do("tap ControlScript NotificationsToggle", "tap ControlScript ParticlesToggle");
        // Turning notifications off sets the Disabled tag in OneSignal.
        Assert.Equal("Disabled", OneSignal.Tags["Notifications"]);

        // Rebooting the same folder keeps graphics, notifications and particles; the default of 1
        // passed to GetInt shows that a 0 was really saved.
        player = TestGame.Boot(folder);
        Assert.Equal(0, ControlScript.graphicsLevel);
        Assert.Equal("Disabled", PlayerPrefs.GetString("Notifications"));
        Assert.Equal(0, PlayerPrefs.GetInt("Particles", 1));
        Assert.Equal(1, PlayerPrefs.GetInt("AudioLevel"));
        player.Do("tap ControlScript GraphicsToggle", "tap ControlScript NotificationsToggle", "tap ControlScript ParticlesToggle");
        Assert.Equal(2, PlayerPrefs.GetInt("GraphicsLevel"));
        Assert.Equal("Enabled", OneSignal.Tags["Notifications"]);
        Assert.Equal(1, PlayerPrefs.GetInt("Particles"));
        TestGame.NoException();
    }

    [Fact]
    public void FirstLoginNamesThePlayer()
    {
        string folder = TestGame.NewFolder();
        Player player = TestGame.Boot(folder);
        // A first start asks for a name by itself; the field's "Guest" becomes a random GuestNNNN.
        Assert.NotNull(GameObject.Find("FirstTimeMenu/Pannel"));
        // GotoQuick from the first-time menu joins quick play under the generated name.
        player.Do("tap FirstTimeMenu GotoQuick", "wait 1");
        Assert.Matches("^Guest\\d{4}$", PhotonNetwork.playerName);
        Assert.True(PhotonNetwork.inRoom);

        player = TestGame.Boot(folder);
        Assert.Null(GameObject.Find("FirstTimeMenu/Pannel"));
        // The typed name's second word is masked with asterisks, in both the label and the network
        // name.
        player.Do("tap UIRoot OpenFirstLogin true", "type PlayerName Sam Shit", "tap FirstTimeMenu GotoMenu");
        Assert.Null(GameObject.Find("FirstTimeMenu/Pannel"));
        Assert.Equal("Sam **** [LV1]", TestGame.Label("NameAndLevel"));
        Assert.Equal("Sam ****", PhotonNetwork.playerName);

        // Not connected: an empty name is kept until the next start names the player Guest.
        player = TestGame.Boot(folder);
        // RefreshServer leaves the client unconnected, so GotoQuick shows a Not Connected popup
        // and returns to the landing screen.
        player.Do("tap UIRoot GoToShop", "tap UIRoot OpenFirstLogin true", "tap ControlScript RefreshServer", "type PlayerName", "tap FirstTimeMenu GotoQuick");
        Assert.Equal("Not Connected", TestGame.Note("Title"));
        Shows("LandingPanel");
        // The empty name is kept, leaving only the level in the label.
        Assert.Equal(" [LV1]", TestGame.Label("NameAndLevel"));
        TestGame.Boot(folder);
        Assert.Equal("Guest [LV1]", TestGame.Label("NameAndLevel"));
        TestGame.NoException();
    }

    [Fact]
    public void GetMoreCoinsOffersFreeCoinsAnHourAfterTheLastLogin()
    {
        Player player = TestGame.Boot();
        Assert.Equal("GET MORE COINS", TestGame.Label("GetMoreButtons/Label"));
        // A last login two hours back is more than an hour ago, so within 5 s the button offers
        // free coins.
        SaveGameHandler.instance.data._lastLoginDate = DateTime.Now.AddHours(-2).ToString();
        player.Do("wait 5");
        Assert.Equal("COLLECT FREE COINS!", TestGame.Label("GetMoreButtons/Label"));
        // A date it cannot read leaves the text as it is.
        SaveGameHandler.instance.data._lastLoginDate = "";
        player.Do("wait 5");
        Assert.Equal("COLLECT FREE COINS!", TestGame.Label("GetMoreButtons/Label"));
        TestGame.NoException();
    }
}
