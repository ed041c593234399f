/*
 * Acts as the single persistent front end that moves the player between menu screens and forwards
 * requests from game code to the panels that draw them. Most GoTo methods follow one pattern: they
 * close the other panels, record a MenuState, send an analytics screen hit, open one panel and
 * play the title music. Update reads that State every frame to drive per-screen updates, rewrite
 * the coin and level labels, and turn the escape key into a "back" step. The remaining methods
 * pass calls through to the lobby, notification, in-game and results panels, and several of them
 * also change State. Awake must have set Instance before other code calls in through it.
 */
using UnityEngine;
using System;
using MoreGamers;

public class MainUIControler : MonoBehaviour
{
    /// <summary>
    /// Handed to the static GarageIconScript.buttonColours in Start, so every garage icon shares
    /// this one array.
    /// </summary>
    [SerializeField]
    private Color[] buttonColours;


    /// <summary>
    /// Set by the first instance to run Awake; any later copy of this object destroys itself.
    /// </summary>
    public static MainUIControler Instance;

    [SerializeField]
    LobbyControler Lobby;

    [SerializeField]
    SinglePlayerUI Single;

    [SerializeField]
    GarageControler Garage;

    [SerializeField]
    ShopControler Shop;

    [SerializeField]
    OptionsMenu Options;

    [SerializeField]
    AchievementMenu Achievement;

    [SerializeField]
    NotificationPannel Notifications;

    [SerializeField]
    InGameUI GameUI;

    [SerializeField]
    ResultsScreen Results;

    [SerializeField]
    GooglePlayMenu googlePlayMenu;

    [SerializeField]
    UIWidget SideBar;

    [SerializeField]
    UIWidget LevelAndCreddits;

    [SerializeField]
    GameObject GetMoreButtons;

    /// <summary>
    /// Current screen; it drives the per-frame switch in Update, the escape mapping, Refresh and
    /// UpdateTimer, so each screen change must set it.
    /// </summary>
    [SerializeField]
    MenuState State;


    [SerializeField]
    UILabel[] CredditLabels;

    [SerializeField]
    UILabel[] PlayerNameAndLevelLables;

    [SerializeField]
    UISlider XpSliders;

    [SerializeField]
    UIViewport Viewport;
    /// <summary>
    /// Clear3dCamera reads index 0 as the bottom-right corner and index 1 as the top-left corner,
    /// so it needs at least two entries.
    /// </summary>
    [SerializeField]
    Transform[] Base3DCamVeiws;

    [SerializeField]
    Transform IconSpawn;

    /// <summary>
    /// The vehicle icon now shown under IconSpawn; OpenIcon destroys it before spawning a
    /// replacement, so only one exists at a time.
    /// </summary>
    [SerializeField]
    UIVehicleicon VIcon;

    void Awake()
    {
        // A second controller, for example one from a scene loaded again, is deactivated and
        // destroyed at once, so only the first one ever runs Start or Update.
        if (Instance)
        {
            this.gameObject.SetActive(false);
            DestroyImmediate(this.gameObject);
        }
        else
        {
            // Keeps the controller alive across scene loads, so the static Instance stays valid.
            DontDestroyOnLoad(this);
            Instance = this;
        }
    }

    //Do all the intial setup
    void Start()
    {
        // Notifications are closed and the loading overlay cleared before the landing screen
        // opens, so the first screen starts with no overlay on top.
        Notifications.Close();
        SetLoading(false, string.Empty);
        GoToLanding();
        // ControlScript sets InitialLogin to 0 on a first start; naming the player sets it to 1.
        if (PlayerPrefs.GetInt("InitialLogin") == 0)
            OpenFirstLogin(true);
        // Set here so icons spawned later, including the delayed one below, can use these colours.
        GarageIconScript.buttonColours = buttonColours;
        
        // GoToLanding has already spawned an icon; 0.3 seconds later this call destroys that icon
        // and spawns it again.
        Invoke("OpenIcon", 0.3f);
    }

    public MenuState GetState()
    {
        return State;
    }

    //Go back to the main menu
    public void GoToLanding()
    {
        // Shows the level/coins bar and the get-more buttons, because OpenCreditPannel's second
        // argument defaults to true.
        OpenCreditPannel(true);

        SideBar.gameObject.SetActive(true);

        // Lobby is not closed here; OpenLandingPanel below is the lobby call for this screen.
        Garage.CloseAll();
        Shop.Close();
        Single.Close();
        Options.Close();
        Achievement.Close();
        GameUI.Close();
        Results.Close();

        // Escape on Landing falls to the default case in Update and asks to quit.
        State = MenuState.Landing;

        SendAnaliticsScreenHit("Landing");

        Lobby.OpenLandingPanel();

        // Landing is the one screen change that respawns the equipped-vehicle icon.
        OpenIcon();
        googlePlayMenu.Close();

        SoundManager.PlayMusicLoop("TitleScreen");
    }

    //Go to the lobby
    public void GoToLobby()
    {
        // Same sequence as GoToLanding, but it opens the server panel and leaves the vehicle icon
        // as it is; escape from here goes back to Landing.
        OpenCreditPannel(true);

        SideBar.gameObject.SetActive(true);

        Garage.CloseAll();
        Shop.Close();
        Single.Close();
        Options.Close();
        Achievement.Close();
        GameUI.Close();
        Results.Close();

        State = MenuState.Lobby;
        SendAnaliticsScreenHit("Lobby");
        Lobby.OpenSeverPanel();

        googlePlayMenu.Close();

        SoundManager.PlayMusicLoop("TitleScreen");
    }

    //Go to the single player UI
    public void GoToSinglePlayer()
    {
        // The coins bar is hidden on this screen. Lobby.CloseAll runs before Lobby.OpenGoogle, so
        // only that part of the lobby comes back.
        OpenCreditPannel(false);

        SideBar.gameObject.SetActive(true);

        Lobby.CloseAll();
        Lobby.OpenGoogle();
        Garage.CloseAll();
        Shop.Close();
        Options.Close();
        Achievement.Close();
        GameUI.Close();
        Results.Close();

        State = MenuState.Single;
        SendAnaliticsScreenHit("Single");

        Single.Open();

        googlePlayMenu.Close();

        SoundManager.PlayMusicLoop("TitleScreen");
    }

    //Go to the garage ui
    public void GoToGarage()
    {
        // Garage screen; escape here returns to the lobby.
        OpenCreditPannel(true);

        SideBar.gameObject.SetActive(true);

        Lobby.CloseAll();
        Single.Close();
        Shop.Close();
        Options.Close();
        Achievement.Close();
        GameUI.Close();
        Results.Close();

        State = MenuState.Garage;
        SendAnaliticsScreenHit("Garage");

        // Garage is not closed in the loop above because this call opens it in garage mode.
        Garage.OpenGarage();

        googlePlayMenu.Close();

        SoundManager.PlayMusicLoop("TitleScreen");
    }

    //Go to the customise ui
    public void GoToCustomise()
    {
        // Same as GoToGarage except that the garage opens in customise mode; escape from Customise
        // goes back to Garage, not to the lobby.
        OpenCreditPannel(true);

        SideBar.gameObject.SetActive(true);

        Lobby.CloseAll();
        Single.Close();
        Shop.Close();
        Options.Close();
        Achievement.Close();
        GameUI.Close();
        Results.Close();

        State = MenuState.Customise;
        SendAnaliticsScreenHit("Customise");

        Garage.OpenCustomise();

        googlePlayMenu.Close();

        SoundManager.PlayMusicLoop("TitleScreen");
    }

    //Go to the shop ui
    public void GoToShop()
    {
        OpenCreditPannel(true);

        SideBar.gameObject.SetActive(true);

        Lobby.CloseAll();
        Garage.CloseAll();
        Single.Close();
        Options.Close();
        Achievement.Close();
        GameUI.Close();
        Results.Close();

        State = MenuState.Shop;
        SendAnaliticsScreenHit("Shop");

        Shop.Open();

        googlePlayMenu.Close();

        SoundManager.PlayMusicLoop("TitleScreen");
    }

    //Go to options
    public void GoToOptions()
    {
        // Same layout as GoToSinglePlayer: the coins bar is hidden and the Google part of the
        // lobby is reopened after CloseAll.
        OpenCreditPannel(false);

        SideBar.gameObject.SetActive(true);

        Lobby.CloseAll();
        Lobby.OpenGoogle();
        Garage.CloseAll();
        Single.Close();
        Shop.Close();
        Achievement.Close();
        GameUI.Close();
        Results.Close();

        State = MenuState.Options;
        SendAnaliticsScreenHit("Options");

        Options.Open();
        googlePlayMenu.Close();

        SoundManager.PlayMusicLoop("TitleScreen");
    }

    //Go to achievements
    public void GoToAchievement()
    {
        // Achievements screen with the coins bar hidden; the analytics name sent is
        // "AchievementMenu" rather than the State name.
        OpenCreditPannel(false);

        SideBar.gameObject.SetActive(true);

        Lobby.CloseAll();
        Garage.CloseAll();
        Single.Close();
        Shop.Close();
        Options.Close();
        GameUI.Close();
        Results.Close();

        State = MenuState.Achievement;
        SendAnaliticsScreenHit("AchievementMenu");

        
        Achievement.Open();

        googlePlayMenu.Close();

        SoundManager.PlayMusicLoop("TitleScreen");
    }

    //Go to ingame ui
    public void GoToIngame(bool multi, SoloGameMode currentGameMode = SoloGameMode.TestMode)
    {
        // Unlike the menu screens, this hides the side bar, sends no analytics hit and leaves the
        // music unchanged.
        OpenCreditPannel(false);

        SideBar.gameObject.SetActive(false);
        Lobby.CloseAll();

        Garage.CloseAll();
        Single.Close();
        Shop.Close();
        Options.Close();
        Achievement.Close();
        Results.Close();

        GameUI.Open();

        

        // The multi flag picks which in-game state Update and the escape key act on.
        if (multi)
            State = MenuState.MultiplayerIngame;
        else
            State = MenuState.SinglePlayerIngame;

        googlePlayMenu.Close();
    }

    #region Dataflow to other UI elements

    //Open first login UI
    public void OpenFirstLogin(bool isFirst)
    {
        FirstTimeMenu.instance.Open(isFirst);
    }

    //Pass the version number to the UI from PhotonHandler to upate immedietly
    public void SetVersionNumber(string VersionNumber, string region)
    {
        // The true flag marks the server as connected; ConectionFailed passes false.
        Lobby.SetVersion(VersionNumber, region, true);
    }
    
    //Set the text of the dosh display
    public void SetCredditsDisplay(int Creddits)
    {

        // Example: a balance of 250 gives "Coins: 250" on every label in CredditLabels.
        string CredditString = "Coins: " + Creddits;

        foreach (UILabel label in CredditLabels)
        {
            label.text = CredditString;
        }
    }

    //Set Name + Level display
    public void SetLevelDisplay(string PlayerName, int level)
    {
        // Example: name "Racer" and level 7 give "Racer [LV7]".
        string LevelString = PlayerName + " [LV" + level + "]";

        foreach (UILabel label in PlayerNameAndLevelLables)
        {
            label.text = LevelString;
        }
    }

    //Set Name + Level display
    public void SetLevelDisplay(string PlayerName, int level, float Xp)
    {
        // Writes the labels through the two-argument overload, then sets the shared XP slider.
        SetLevelDisplay(PlayerName, level);
        XpSliders.value = Xp;
    }

    #endregion
    /// <summary>
    /// Resets the viewport to the base views first, then replaces both corners and moves the camera
    /// to CamPos.
    /// </summary>
    public void Set3DCameraView(Transform BottomRight, Transform TopLeft, Transform CamPos)
    {
        Clear3dCamera();

        Viewport.bottomRight = BottomRight;
        Viewport.topLeft = TopLeft;
        Viewport.transform.position = CamPos.position;
    }

    public void Clear3dCamera()
    {
        // Puts the viewport back on the two base corner transforms.
        Viewport.bottomRight = Base3DCamVeiws[0];
        Viewport.topLeft = Base3DCamVeiws[1];
        // new Vector3() is the world origin, (0, 0, 0).
        Viewport.transform.position = new Vector3();
    }

    public void GiveVehicle(VehicleParent currentcar)
    {
        GameUI.UIControl.GiveCar(currentcar);
    }


    #region PhotonCallbacks

    /// <summary>
    /// The lobby shows its connecting state; ServerVersion is not passed on.
    /// </summary>
    public void ConectingToServer(string ServerVersion)
    {
        Lobby.ConectingToServer();
    }

    public void ConectedToServer()
    {
        Lobby.ConectedToServer();
        // The version label is built from PhotonNetwork.gameVersion and the region code
        // PhotonHandler keeps in preferences.
        Lobby.SetVersion(PhotonNetwork.gameVersion, PhotonHandler.BestRegionCodeInPreferences.ToString(), true);
    }

    public void ConectionFailed()
    {
        // Replaces the version label with "Not Connected", leaves the region empty and passes the
        // disconnected flag.
        Lobby.SetVersion("Not Connected", string.Empty, false);
    }

    public void UpdateGameMode(BaseMode baseMode)
    {
        Lobby.UpdateMode(baseMode);
    }
    public void UpdateGameMode()
    {
        Lobby.UpdateMode();
    }

    #endregion

    #region main Loop

    /// <summary>
    /// Per-frame loop: runs the screen-specific update, refreshes the header labels and handles the
    /// escape key.
    /// </summary>
    void Update()
    {
        // Only Landing and the two in-game states get per-frame work; other screens update only
        // when something calls into them.
        switch (State)
        {
            case MenuState.Landing:
                Lobby.LandingUpdate();
                break;
            case MenuState.SinglePlayerIngame:
                GameUI.UIControl.RunUpdate();
                break;
            case MenuState.MultiplayerIngame:
                GameUI.UIControl.RunUpdate();
                break;
            default:

                break;
        }


        //Set the dosh UI
        SetCredditsDisplay((int)CurrencyManager.Instance.CheckBalance());
        // Both label sets are rewritten every frame from the currency and save managers. The
        // balance is cast to int, so any fraction is dropped.
        SetLevelDisplay(SaveGameHandler.instance.GetPlayerName(), SaveGameHandler.instance.GetPlayerLevel());

        //Go back a menu when escape is pressed
        if (Input.GetKeyDown("escape"))
        {
            // An open notification takes the escape first. Example: in the Garage with a note
            // showing, the first press closes the note and the second goes to the lobby.
            if (Notifications.Open)
            {
                Notifications.Close();
            }
            else
            {
                // Each menu screen steps back one level. Landing, Single, SinglePlayerResults and
                // MultiplayerResults fall to the default case, which opens a quit confirmation
                // that runs Application.Quit.
                switch (State)
                {
                    case MenuState.Achievement:
                        GoToLobby();
                        break;
                    case MenuState.Customise:
                        GoToGarage();
                        break;
                    case MenuState.Garage:
                        GoToLobby();
                        break;
                    case MenuState.Shop:
                        GoToLobby();
                        break;
                    case MenuState.Options:
                        GoToLobby();
                        break;
                    case MenuState.Lobby:
                        GoToLanding();
                        break;
                    case MenuState.SinglePlayerIngame:
                        GameUI.OpenPauseMenu();
                        break;
                    case MenuState.MultiplayerIngame:
                        GameUI.OpenScoreMenu();
                        break;
                    default:
                        OpenQuit(Application.Quit);
                        break;
                }
            }
        }
    }

    #endregion

    #region Notifications
    public void OpenBuyVehicle(Car Vehicle, UIVehicleicon IcontoPass, Action<Car> BuyWithCoinsEvent = null, bool IapAllowed = true)
    {
        Notifications.OpenBuyVehicle(Vehicle, IcontoPass, BuyWithCoinsEvent, IapAllowed);
    }

    public void OpenBuyPattern(PatternData Data, Action<PatternData> BuyWithCoinsEvent)
    {
        Notifications.OpenBuyPattern(Data, BuyWithCoinsEvent);
    }

    public void OpenPurchaseErrorCoin(int difrence, string PurchaseName)
    {
        Notifications.OpenPurchaseErrorCoin(difrence, PurchaseName);
    }

    public void OpenPurchaseSuccess(string PurchaseName,string MainText)
    {
        Notifications.OpenPurchaseSuccess(PurchaseName, MainText);
    }

    public void OpenPaintPurchase(PaintType type, Action BuyPaint, Car currentcar)
    {
        Notifications.OpenPaintPurchase(type, BuyPaint, currentcar);
    }

    public void ShowPushNote(string Message, bool isCoin = false, string amount = "")
    {
        Notifications.ShowPushNote(Message,isCoin,amount);
    }

    public void OpenIAPFailed(Unibill.PurchaseFailedEvent itemBoughtevent)
    {
        Notifications.OpenIAPFailed(itemBoughtevent);
    }

    public void OpenRestoredPurchase(bool restored, string restoredlist)
    {
        Notifications.OpenRestoredPurchase(restored, restoredlist);
    }

    public void OpenIapPaint(PurchasableItem item)
    {
        Notifications.OpenIapPaint(item);
    }

    public void QueueNewAchievement(Achievement achievement)
    {
        Notifications.QueueNewAchievement(achievement);
    }

    public void OpenError(string Title, string MsgBody)
    {
        Notifications.OpenError(Title, MsgBody);
    }

    public void OpenLoadingMessage(string Title, string MsgBody)
    {
        Notifications.OpenLoadingMessage(Title, MsgBody);
    }

    public void OpenReconnection(string MsgBody ,ReconnectionState recState)
    {
        // The flag is raised before the panel opens; FinishReconnection and UpdateReconnection do
        // nothing unless it is set.
        Notifications.reconnecting = true;
        Notifications.OpenReconnect(MsgBody, recState);
    }

    public void FinishReconnection()
    {
        // The flag is cleared before acting, so a second call does nothing until OpenReconnection
        // runs again.
        if (Notifications.reconnecting)
        {
            Notifications.reconnecting = false;
            switch (Notifications.recState)
            {
                case ReconnectionState.QuickPlay:
                    Debug.Log("CONNECTING TO QUICKPLAY");
                    // Quick play joins a random room, then closes the reconnect note.
                    RandomMatchmaker.Instance.JoinRandomGame();
                    Notifications.Close();
                    break;
                case ReconnectionState.Lobby:
                    // Returning to the lobby reruns the room-list response, then closes the note.
                    Lobby.RoomListTriggerResponse();
                    Notifications.Close();
                    break;
                case ReconnectionState.QuickPlayLobby:
                    
                    // QuickPlayLobby clears the flag but leaves the reconnect panel open.
                    break;
                case ReconnectionState.None:
                    Notifications.Close();
                    break;
                default:
                    Notifications.Close();
                    break;
            }
        }
    }

    public void DisableReconnect()
    {
        // Clears the flag so later Finish or Update calls are ignored, then closes the panel.
        Notifications.reconnecting = false;
        Notifications.Close();
    }

    public void UpdateReconnection(string MsgBody)
    {
        // Refreshes the message while keeping the reconnection state that OpenReconnection stored.
        if (Notifications.reconnecting)
            Notifications.OpenReconnect(MsgBody, Notifications.recState);
    }

    
    //Google
    public void OpenGoogle()
    {
        googlePlayMenu.Open();
    }

    public void CloseGoogle()
    {
        googlePlayMenu.Close();
    }



    public void OpenConformation(string msg, Action callback)
    {
        Notifications.OpenConformation(msg, callback);
    }

    public void CloseNote()
    {
        // Sends a screen hit for the screen that is visible again under the closed note, then
        // clears any reconnection in progress.
        SendAnaliticsScreenHit(State.ToString());
        Notifications.reconnecting = false;
        Notifications.Close();
    }
    #endregion

    #region InGameUI
    /// <summary>
    /// Puts State into SinglePlayerIngame directly, without GoToIngame, so no panels other than
    /// Results are closed here.
    /// </summary>
    public void SetUpSoloGameMode(SoloGameMode gameMode, string ModeName, float timeLimit = 60, int HighScore = -1)
    {
        Results.Close();
        State = MenuState.SinglePlayerIngame;
        GameUI.SetUpSinglePlayerMode(gameMode, ModeName, timeLimit, HighScore);        
        
    }

    public void UpdateSoloModeUI(SoloGameMode soloGameMode,string ScoreType, float time, int Score)
    {
        GameUI.UpdateSoloModeUI(soloGameMode,ScoreType, time, Score);
    }

    public void FinishSoloMode(SoloGameMode soloGameMode, string ModeName, string finaltext, bool showScoreButton)
    {
        // From now on escape asks to quit and the per-frame in-game update stops, because this
        // state has no case in Update.
        State = MenuState.SinglePlayerResults;
        SendAnaliticsScreenHit("Single Player Results " + ModeName);
        Results.FinishSoloMode(soloGameMode, ModeName, finaltext, showScoreButton);
    }

    public void TimeAwarded(float time)
    {
        GameUI.TimeAwarded(time);
    }

    public void SetSoloGameUI(SoloGameMode currentGameMode)
    {
        GoToIngame(false,currentGameMode);
    }


    /// <summary>
    /// Hides the level/coins bar but keeps the get-more buttons. The value 10 is always sent to the
    /// in-game setup.
    /// </summary>
    public void SetUpMultiGameMode(BaseMode gameMode, bool inCountDown = true)
    { 
        Results.Close();
        Notifications.Close();
        OpenCreditPannel(false,true);

        GameUI.SetUpMultiGameMode(gameMode, inCountDown, 10);

    }

    public void CloseResults()
    {
        // Returns to the in-game state, so escape opens the score menu again.
        State = MenuState.MultiplayerIngame;
        Results.Close();
    }

    public void UpdateMultiModeUI(BaseMode gameMode, float time = 60, ModeType server = default(ModeType))
    {
        GameUI.UpdateMultiModeUI(gameMode, time);
    }

    public void StartMultiModeUI()
    {
        GameUI.StartMultiModeUI();
    }

    /// <summary>
    /// Shows the level/coins bar and hides the get-more buttons, the reverse of SetUpMultiGameMode.
    /// </summary>
    public void OpenMultiPlayerResultsScreen(BaseMode gameMode, int postiion, int coins, int Bonus, PlayerState playerState = PlayerState.None)
    {
        OpenCreditPannel(true, false);

        // While in this state, UpdateTimer forwards the results countdown and Refresh refreshes
        // the results panel.
        State = MenuState.MultiplayerResults;
        Results.OpenMultiPlayerResultsScreen(gameMode, postiion, coins, Bonus, playerState);
    }

    public void SetMultiGameUI(ModeType Mode = ModeType.FreeRoam)
    {
        // GoToIngame sets MultiplayerIngame and opens the in-game UI; SetUpMulti then prepares its
        // multiplayer parts.
        GoToIngame(true);
        GameUI.SetUpMulti();
    }

    public void EndMultiPlayer()
    {
        FadeControls(0);
        GameUI.ShowGameOver();
    }

    

    public void playScorePopUp(Transform positon, int score, Color col, float yadjust = 0)
    {
        GameUI.playScorePopUp(positon, score, col, yadjust);
    }

    /// <summary>
    /// Overloads without a colour draw the pop-up in green.
    /// </summary>
    public void playScorePopUp(Transform positon, int score, float yadjust = 0)
    {
        GameUI.playScorePopUp(positon, score, Color.green, yadjust);
    }

    public void playScorePopUp(Transform positon, string score, float yadjust = 0)
    {
        GameUI.playScorePopUp(positon, score, Color.green, yadjust);
    }

    public void SendUIMessage(string Message, float displaytime)
    {
        GameUI.SendUIMessage(Message, displaytime);
    }

    public void PlayPlayerJoined(string playerName, bool joined, int time = 3)
    {
        GameUI.PlayPlayerJoined(playerName, joined, time);
    }
    #endregion

    public void FadeControls(float alphaValue)
    {
    }

    #region Helper Functions

    /// <summary>
    /// The two flags are independent: Open toggles the level/coins widget, showMore toggles the
    /// get-more buttons.
    /// </summary>
    void OpenCreditPannel(bool Open, bool showMore = true)
    {
        LevelAndCreddits.gameObject.SetActive(Open);
        GetMoreButtons.SetActive(showMore);
    }

    public void RestoreTransactions()
    {
        Unibiller.restoreTransactions();
    }

    public void OpenIcon()
    {
        // The old icon's GameObject is destroyed before the new one spawns, so repeated calls
        // leave one icon under IconSpawn.
        if (VIcon != null)
            Destroy(VIcon.gameObject);

        // Spawns the icon for the vehicle the save data has equipped; the false flag is passed
        // through to the garage.
        VIcon = Garage.getIcon(SaveGameHandler.instance.GetEquippedVehicle(), IconSpawn, false);
    }

    public UIVehicleicon getIcon(Vehicles request)
    {
        return Garage.getIcon(request);
    }

    /// <summary>
    /// Refreshes only the panel State says is showing; the garage and customise cases also respawn
    /// the vehicle icon.
    /// </summary>
    public void Refresh()
    {
        switch (State)
        {
            case MenuState.Garage:
                Garage.StartRefresh();
                OpenIcon();
                break;
            case MenuState.Customise:
                Garage.RefreshCustom();
                OpenIcon();
                break;
            case MenuState.Shop:
                Shop.Refresh();
                break;
            case MenuState.MultiplayerResults:
                Results.Refresh();
                break;
            default:
                break;
        }
    }

    public void RefreshShopBoostEdition()
    {
        // Closing first means GoToShop opens the shop from a closed state.
        Shop.Close();
        // GoToShop opens the shop again, and opening refreshes its prices.
        GoToShop();

    }

    public void SetLoading(bool isLoading, string msg = "")
    {
        Notifications.SetLoading(isLoading, msg);
    }

    #endregion

    public void OpenDailyLogin(int amount, int days, int nextAmount)
    {
        Notifications.OpenDailyLogin(amount, days, nextAmount);
    }

    public void OpenHourLogin(int amount)
    {
        Notifications.OpenHourLogin(amount);
    }

    /// <summary>
    /// The results timer is forwarded only while the multiplayer results screen is showing; in any
    /// other state the value is ignored.
    /// </summary>
    public void UpdateTimer(float resultsTimer)
    {
        switch (State)
        {
            case MenuState.MultiplayerResults:
                Results.UpdateTimer(resultsTimer);
                break;
            default:
                break;
        }
    }

    public void UpdateFps(int fps)
    {
        GameUI.UpdateFps(fps);
    }

    public void UpdateAirTimer(float airTime, bool Crashed, int Combo, AirPhase CurrentPhase)
    {
        GameUI.UpdateAirTimer(airTime, Crashed, Combo, CurrentPhase);
    }

    public void UpdateInAirScore(float tempScore,float Multiplier, bool Crashed = false)
    {
        GameUI.UpdateInAirScore(tempScore, Multiplier, Crashed);
    }

    public void OpenQuit(Action QuitEvent)
    {
        Notifications.OpenQuit(QuitEvent);
    }

    public void UpdateKickTimmer(int countdownTimer)
    {
        GameUI.UpdateKickTimmer(countdownTimer);
    }

    public void SetWepponLable(string Weppon)
    {
        // Goes straight to the in-game controller rather than through an InGameUI method.
        GameUI.UIControl.SetWepponLable(Weppon);
    }

    #region Google Analytics
    public void SendAnaliticsScreenHit(string menu)
    {
        // Every screen change that reports analytics comes through here with a screen name.
        Analytics.gua.sendAppScreenHit(menu);
    }

    /// <summary>
    /// eventLabel defaults to null and eventValue to -1 when the caller leaves them out.
    /// </summary>
    public void SendAnaliticsHit(string eventCatagory, string eventActions, string eventLabel = null, int eventValue = -1)
    {
        Analytics.gua.sendEventHit(eventCatagory, eventActions, eventLabel, eventValue);
    }


    #endregion
}
