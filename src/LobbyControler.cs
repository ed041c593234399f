/*
 * Runs the multiplayer lobby menu on top of Photon: a landing panel with connection status and a
 * vehicle icon chosen by build, and a server panel where the player picks a game mode and browses
 * open rooms. Mode handlers pass the choice to RandomMatchmaker and move a selection marker, while
 * UpdateMode and OpenAll set ServerType and AllRooms, which decide whether the room list is
 * filtered by mode. The room list is rebuilt from PhotonNetwork.GetRoomList into ServerButtons,
 * which are destroyed before each rebuild, and it refreshes itself every ten seconds through
 * Invoke while inside the lobby. Connection callbacks turn the play buttons on or off, and
 * CheckConection gates most actions by starting a reconnect when offline.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LobbyControler : MonoBehaviour {

    [SerializeField]
    private UIPanel LandingPanel = null;
    [SerializeField]
    private UIPanel ServerPanel = null;
    [SerializeField]
    private UILabel[] ServerLabels = null;
    [SerializeField]
    private UIWidget LandingConectedButtons = null;
    [SerializeField]
    private UIWidget LandingConectedIcon = null;
    [SerializeField]
    private UIButton QuickPlayButton = null;
    [SerializeField]
    private UIButton LobbyPlayButton = null;
    [SerializeField]
    private UIWidget CustonPlay = null;
    [SerializeField]
    private Color ButtonColour;
    [SerializeField]
    private UIWidget LandingFailedIcon = null;
    [SerializeField]
    private UILabel LandingConectingLabel = null;
    [SerializeField]
    private UILabel[] ConectionStatusLevels = null;
    [SerializeField]
    private UIWidget GooglePlay = null;

    [SerializeField]
    private ServerButtonScript ServerButtonPrfab = null;
    [SerializeField]
    private GameObject RoomButtonParent = null;
    [SerializeField]
    private UIGrid RoomGrid = null;
    [SerializeField]
    private UIGrid ModeGrid = null;
    [SerializeField]
    private UISprite ModeIcon = null;
    [SerializeField]
    private UILabel ModeName = null;
    [SerializeField]
    private UILabel ModeDiscrption = null;
    [SerializeField]
    private UILabel ModeStats = null;
    [SerializeField]
    private UILabel ListButton = null;
    /// <summary>
    /// True shows every joinable room (set by OpenAll); false shows only rooms whose mode matches
    /// ServerType (reset by UpdateMode(BaseMode)). All four refresh methods read it to redirect to
    /// the matching rebuild.
    /// </summary>
    private bool AllRooms = false;

    [SerializeField]
    private UIScrollView View = null;

    [SerializeField]
    private UIWidget MoreGamersLanding = null;
    [SerializeField]
    private UIWidget PremiumLanding = null;
    [SerializeField]
    private Transform MoreGamersIcon = null;
    [SerializeField]
    private Transform PremiumIcon = null;
    [SerializeField]
    private UIVehicleMainScreen MainIcon = null;
    [SerializeField]
    private UIVehicleMainScreen HoverboardIcon = null;
    [SerializeField]
    private UIVehicleMainScreen StuntBikeIcon = null;
    [SerializeField]
    private UIVehicleMainScreen TankBikeIcon = null;
    /// <summary>
    /// Runtime copy of one of the four prefabs above, made by OpenLandingPanel and destroyed by
    /// CloseLandingPanel; null means no copy exists yet.
    /// </summary>
    [SerializeField]
    private UIVehicleMainScreen Icon = null;

    /// <summary>
    /// Reset to "--" by CloseSeverPanel; CalculatePlayers fills them only when there are exactly
    /// eight.
    /// </summary>
    [SerializeField]
    private UILabel[] PlayerCounts = null;

    [SerializeField]
    private GameObject ModeList = null;
    [SerializeField]
    private GameObject LobbyList = null;
    [SerializeField]
    private UISprite SelectIcon = null;
    [SerializeField]
    private Vector3 SelectPosition = Vector3.zero;

    /// <summary>
    /// Null when no room list is built; otherwise holds every button from the last rebuild,
    /// including the trailing Host and Back buttons or the single Disconected button.
    /// </summary>
    private List<ServerButtonScript> ServerButtons = null;
    /// <summary>
    /// Compared as an int against each room's "mode" custom property when the filtered list is
    /// built.
    /// </summary>
    private ModeType ServerType = ModeType.Random;
    /// <summary>
    /// True from ConectingToServer until ConectedToServer; LandingUpdate polls the connection state
    /// only while it is set.
    /// </summary>
    private bool Conecting = false;


    public void OpenLandingPanel() {
        // Closing the server panel first also resets the per-mode player counts to "--".
        CloseSeverPanel();

        #region Icon Stuff
        // A new icon is made only if none survives from an earlier opening; normalFree and any
        // unlisted build both use MainIcon.
        if (Icon == null) {
            switch(ControlScript.Instance.Build) {
                case SDD.Events.buildType.normalFree:
                    Icon = Instantiate(MainIcon) as UIVehicleMainScreen;
                    break;
                case SDD.Events.buildType.HoverBord:
                    Icon = Instantiate(HoverboardIcon) as UIVehicleMainScreen;
                    break;
                case SDD.Events.buildType.SuperBike:
                    Icon = Instantiate(StuntBikeIcon) as UIVehicleMainScreen;
                    break;
                case SDD.Events.buildType.Tank:
                    Icon = Instantiate(TankBikeIcon) as UIVehicleMainScreen;
                    break;
                default:
                    Icon = Instantiate(MainIcon) as UIVehicleMainScreen;
                    break;
            }            
            // These flags are set only on a fresh instance; a reused icon keeps its current
            // values.
            Icon.Custom = false;
            Icon.Valid = false;                       
        }
        #endregion

        // Premium status picks which landing variant is visible and which anchor the icon is
        // placed under.
        if (ControlScript.Instance.IsPremium) {
            PremiumLanding.gameObject.SetActive(true);
            MoreGamersLanding.gameObject.SetActive(false);
            Icon.SetParent(PremiumIcon, true);
        } else {
            PremiumLanding.gameObject.SetActive(false);
            MoreGamersLanding.gameObject.SetActive(true);
            Icon.SetParent(MoreGamersIcon, true);
        }                  

        GooglePlay.gameObject.SetActive(false);
        LandingPanel.gameObject.SetActive(true);
    }

    public void OpenSeverPanel() {
        // Order matters: the landing panel (and its icon) is closed, the panel shown, the marker
        // reset to SelectPosition, Random mode chosen, and the mode list shown instead of the
        // lobby list.
        CloseLandingPanel();
        GooglePlay.gameObject.SetActive(false);
        ServerPanel.gameObject.SetActive(true);
        SelectIcon.transform.localPosition = SelectPosition;
        OpenMode (ModeType.Random);
        SwichLobby(true);
    }
        
    public void OpenGoogle() {
        GooglePlay.gameObject.SetActive(true);
    }

    #region Room List
    /// <summary>
    /// Public entry for the unfiltered list. Offline, CheckConection starts a reconnect and nothing
    /// else happens; with AllRooms false the call is handed to the filtered version instead.
    /// </summary>
    public void RefreshAllGameListEvent() {
        if (CheckConection()) {

            if (!AllRooms) {
                RefreshGameListEvent();
                return;
            }

            RoomGrid.gameObject.SetActive(true);
            ModeGrid.gameObject.SetActive(false);

            // Inside the lobby both pending timers are cancelled before the immediate rebuild, so
            // only one ten-second loop stays alive; outside it the server connection is refreshed
            // instead.
            if (PhotonNetwork.insideLobby) {
                CancelInvoke("RefreshGameList");
                CancelInvoke("RefreshAllGameList");
                RefreshAllGameList();               
            } else {
                PhotonConnection.Instance.RefreshServer();
            }
        }
    }

    /// <summary>
    /// Filtered counterpart of RefreshAllGameListEvent; unlike it, this one leaves ModeGrid
    /// untouched.
    /// </summary>
    public void RefreshGameListEvent() {
        if (CheckConection()) {

            if (AllRooms) {
                RefreshAllGameListEvent();
                return;
            }

            RoomGrid.gameObject.SetActive(true);

            if (PhotonNetwork.insideLobby) {  
                CancelInvoke("RefreshGameList");
                CancelInvoke("RefreshAllGameList");
                RefreshGameList();
            } else {
                PhotonConnection.Instance.RefreshServer();
            }
        }
    }

    /// <summary>
    /// Rebuilds the unfiltered list: one button per room with a free slot, then Host, then Back;
    /// outside the lobby just one Disconected button and no timer is scheduled.
    /// </summary>
    private void RefreshAllGameList() {
        if (CheckConection()) {
            if (!AllRooms) {
                RefreshGameList();
                return;
            }

            // DestroyGameList removes the old buttons and nulls the list before a fresh one is
            // created.
            if (ServerButtons != null) {
                DestroyGameList();
            }

            ServerButtons = new List<ServerButtonScript>();
            ServerButtonScript thisBut = null;

            if (PhotonNetwork.insideLobby) {
                foreach (RoomInfo game in PhotonNetwork.GetRoomList()) {
                    // Full rooms are skipped: a room at 3 of 4 players is listed, one at 4 of 4 is
                    // not.
                    if (game.PlayerCount < game.MaxPlayers) {
                        thisBut = Instantiate(ServerButtonPrfab) as ServerButtonScript;
                        thisBut.ButtonSetUp(game, View);
                        // Setting transform.parent keeps the world transform, so the local scale
                        // is reset to 1 to match the parent's space.
                        thisBut.transform.parent = RoomButtonParent.transform;
                        thisBut.transform.localScale = new Vector3(1, 1, 1);
                        ServerButtons.Add(thisBut);
                    }
                }

                thisBut = Instantiate(ServerButtonPrfab) as ServerButtonScript;
                thisBut.Host();
                thisBut.transform.parent = RoomButtonParent.transform;
                thisBut.transform.localScale = new Vector3(1, 1, 1);
                ServerButtons.Add(thisBut);

                thisBut = Instantiate(ServerButtonPrfab) as ServerButtonScript;
                thisBut.Back();
                thisBut.transform.parent = RoomButtonParent.transform;
                thisBut.transform.localScale = new Vector3(1, 1, 1);
                ServerButtons.Add(thisBut);

                // One timer: each method sends itself to the other when AllRooms has changed, so
                // whichever view is current on the next tick is the one rebuilt.
                Invoke("RefreshAllGameList", 10);
            } else {
                // With no Invoke scheduled here, the periodic refresh stops until an event method
                // or ConectedToServer rebuilds the list again.
                thisBut = Instantiate(ServerButtonPrfab) as ServerButtonScript;
                thisBut.Disconected();
                thisBut.transform.parent = RoomButtonParent.transform;
                thisBut.transform.localScale = new Vector3(1, 1, 1);
                ServerButtons.Add(thisBut);
            }

            // The grid is laid out only after all children exist, then the scroll view is returned
            // to its start.
            RoomGrid.Reposition();
            View.ResetPosition();
        }
    }

    /// <summary>
    /// Timer target and rebuild for the filtered list. It does no connection check of its own and
    /// redirects to RefreshAllGameList when AllRooms is set.
    /// </summary>
    private void RefreshGameList() {
        if (AllRooms) {
            RefreshAllGameList();
            return;
        }

        if (ServerButtons != null) {
            DestroyGameList();
        }

        ServerButtons = new List<ServerButtonScript>();
        ServerButtonScript thisBut = null;

        if (PhotonNetwork.insideLobby) {
            foreach (RoomInfo game in PhotonNetwork.GetRoomList()) {
                // A room is listed only if it has a free slot and its "mode" property equals
                // ServerType as an int; a missing property converts to 0 through Convert.ToInt32.
                if (game.PlayerCount < game.MaxPlayers && Convert.ToInt32 (game.CustomProperties["mode"]) == Convert.ToInt32 (ServerType)) {
                    thisBut = Instantiate(ServerButtonPrfab) as ServerButtonScript;
                    thisBut.ButtonSetUp(game, View);
                    thisBut.transform.parent = RoomButtonParent.transform;
                    thisBut.transform.localScale = new Vector3(1, 1, 1);
                    ServerButtons.Add(thisBut);
                }
            }

            thisBut = Instantiate(ServerButtonPrfab) as ServerButtonScript;
            thisBut.Host();
            thisBut.transform.parent = RoomButtonParent.transform;
            thisBut.transform.localScale = new Vector3(1, 1, 1);
            ServerButtons.Add(thisBut);

            thisBut = Instantiate(ServerButtonPrfab) as ServerButtonScript;
            thisBut.Back();
            thisBut.transform.parent = RoomButtonParent.transform;
            thisBut.transform.localScale = new Vector3(1, 1, 1);
            ServerButtons.Add(thisBut);

            // Reschedules itself, giving a rebuild every ten seconds while in the lobby.
            Invoke("RefreshGameList", 10);
        } else {
            thisBut = Instantiate(ServerButtonPrfab) as ServerButtonScript;
            thisBut.Disconected();
            thisBut.transform.parent = RoomButtonParent.transform;
            thisBut.transform.localScale = new Vector3(1, 1, 1);
            ServerButtons.Add(thisBut);
        }

        RoomGrid.enabled = true;
        View.ResetPosition();
        RoomGrid.Reposition();        
    }

    /// <summary>
    /// Destroys each button's GameObject and nulls ServerButtons so callers can tell no list
    /// exists; the grid and scroll view are reset even when there was nothing to remove.
    /// </summary>
    private void DestroyGameList() {
        if (ServerButtons != null) {
            foreach (ServerButtonScript but in ServerButtons) {
                Destroy(but.gameObject);
            }

            ServerButtons = null;
        }

        RoomGrid.Reposition();
        View.ResetPosition();
    }
    #endregion

    #region Conections
    /// <summary>
    /// Marks the connection as in progress and shows the name of Photon's detailed connection
    /// state.
    /// </summary>
    public void ConectingToServer() {
        Conecting = true;
        LandingFailedIcon.gameObject.SetActive(false);
        SetConectionLabels(PhotonNetwork.connectionStateDetailed.ToString());
    }

    /// <summary>
    /// Re-enables both play buttons with a white default colour and an active collider, then
    /// refreshes their visual state.
    /// </summary>
    public void ConectedToServer() {
        Conecting = false;
        SetConectionLabels("Connected");
        
        QuickPlayButton.defaultColor = Color.white;
        QuickPlayButton.collider2D.enabled = true;
        QuickPlayButton.SetState(UIButtonColor.State.Normal, true);

        LobbyPlayButton.defaultColor = Color.white;
        LobbyPlayButton.collider2D.enabled = true;
        LobbyPlayButton.SetState(UIButtonColor.State.Normal, true);
        
        // The status labels end up empty once connected.
        SetConectionLabels(string.Empty);

        // Rebuilds only while the server panel is visible; the call redirects to the filtered list
        // when AllRooms is false and restarts the ten-second timer.
        if (ServerPanel.gameObject.activeSelf) {
            RefreshAllGameList();
        }
    }

    /// <summary>
    /// While connecting, copies the current detailed state into the labels so they follow changes
    /// between the two callbacks.
    /// </summary>
    public void LandingUpdate() {
        if (Conecting) {
            SetConectionLabels(PhotonNetwork.connectionStateDetailed.ToString());
        }
    }

    private void SetConectionLabels(string text) {
        foreach (UILabel label in ConectionStatusLevels) {
            label.text = text;
        }
    }

    /// <summary>
    /// Sets the shutdown flag on PhotonController, asks PhotonConnection to refresh, writes "Not
    /// Connected" verbatim into the server labels and reselects Random mode.
    /// </summary>
    public void RefeshConection() {
        PhotonController.Instance.shutdown = true;
        PhotonConnection.Instance.RefreshServer();
        SetVersion("Not Connected", string.Empty, false);
        OpenMode(ModeType.Random);
    }

    

    public void CloseAll() {
        CloseLandingPanel();
        CloseSeverPanel();
        GooglePlay.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the server panel and resets every player-count label to "--".
    /// </summary>
    public void CloseSeverPanel() {
        ServerPanel.gameObject.SetActive(false);
        for (int i = 0; i < PlayerCounts.Length; i++) {
            PlayerCounts[i].text = "--";
        }
    }

    /// <summary>
    /// Destroying the icon means the next OpenLandingPanel makes a new one for the current build.
    /// </summary>
    public void CloseLandingPanel() {
        LandingPanel.gameObject.SetActive(false);
        if (Icon != null) {
            Destroy(Icon.gameObject);
            Icon = null;
        }
    }

    /// <summary>
    /// Connected: "1.2" and "eu" become "v1.2 (eu)". Not connected: VersionNumber is written as
    /// given and region is ignored.
    /// </summary>
    public void SetVersion(string VersionNumber, string region, bool contected = true) {
        if (contected) {
            string versionText = "v" + VersionNumber + " (" + region + ")";
            foreach (UILabel lable in ServerLabels) {
                lable.text = versionText;
            }
        } else {
            foreach (UILabel lable in ServerLabels) {
                lable.text = VersionNumber;
            }
        }

    }
    #endregion

    #region Modes
    /// <summary>
    /// Passes the mode to RandomMatchmaker, resets the scroll view and starts a player count only
    /// when this object is active, since a coroutine cannot run on an inactive object.
    /// </summary>
    public void OpenMode(ModeType mode) {        
        RandomMatchmaker.Instance.ChangeServerMode(mode);
        View.ResetPosition();
        if (gameObject.activeSelf) {
            StartCoroutine(CalculatePlayers());
        }
    }
        
    /// <summary>
    /// This switches on the unfiltered list and sets ServerType to Random. Choosing another mode
    /// (UpdateMode) switches the filtered list back on.
    /// </summary>
    public void OpenAll() {
        // Only the flags and description change here; the room list is rebuilt by the next refresh
        // event or timer tick.
        if (CheckConection()) {
            ModeDiscrption.text = "Mode Description: \n JoinAnyserver";
            ServerType = ModeType.Random;
            AllRooms = true;
            View.ResetPosition();
        }
    }

    /// <summary>
    /// Pattern shared by every Open* mode handler: tapping the current mode refreshes the room
    /// list, and any other tap logs an analytics screen hit, switches mode and moves the marker to
    /// the tapped icon's world position. ServerType itself is assigned only by UpdateMode and
    /// OpenAll.
    /// </summary>
    public void OpenRandom(Transform icon) {
        if (ServerType == ModeType.Random) {
            RefreshGameListEvent();
        } else {
            MainUIControler.Instance.SendAnaliticsScreenHit("RandonmGameMode");
            OpenMode(ModeType.Random);
            SelectIcon.transform.position = icon.position;
        }
    }

    public void OpenCoin(Transform icon) {
        if (ServerType == ModeType.StarMode) {
            RefreshGameListEvent();
        } else {
            MainUIControler.Instance.SendAnaliticsScreenHit("Coin Mode");
            OpenMode(ModeType.StarMode);
            SelectIcon.transform.position = icon.position;
        }
    }

    public void OpenFlag(Transform icon) {
        if (ServerType == ModeType.FlagMode) {
            RefreshGameListEvent();
        } else {
            MainUIControler.Instance.SendAnaliticsScreenHit("Flag Mode");
            OpenMode(ModeType.FlagMode);
            SelectIcon.transform.position = icon.position;
        }        
    }

    public void OpenInfection(Transform icon) {
        if (ServerType == ModeType.InfectionMode) {
            RefreshGameListEvent();
        } else {
            MainUIControler.Instance.SendAnaliticsScreenHit("Infection Mode");
            OpenMode(ModeType.InfectionMode);
            SelectIcon.transform.position = icon.position;
        }
    }

    public void OpenEndurance(Transform icon) {
        if (ServerType == ModeType.EnduranceRaceMode) {
            RefreshGameListEvent();
        } else {
            MainUIControler.Instance.SendAnaliticsScreenHit("Endurance Race Mode");
            OpenMode(ModeType.EnduranceRaceMode);
            SelectIcon.transform.position = icon.position;
        }
        
    }

    public void OpenDeathmatch(Transform icon) {
        if (ServerType == ModeType.DeathmatchMode) {
            RefreshGameListEvent();
        } else {
            MainUIControler.Instance.SendAnaliticsScreenHit("Deathmatch Mode Mode");
            OpenMode(ModeType.DeathmatchMode);
            SelectIcon.transform.position = icon.position;
        }
        
    }

    /// <summary>
    /// RaceBattleMode has no slot in CalculatePlayers, so its rooms fall into the default case and
    /// are not counted.
    /// </summary>
    public void OpenRaceBattle(Transform icon) {
        if (ServerType == ModeType.RaceBattleMode) {
            RefreshGameListEvent();
        } else {
            MainUIControler.Instance.SendAnaliticsScreenHit("RaceBattleMode Mode");
            OpenMode(ModeType.RaceBattleMode);
            SelectIcon.transform.position = icon.position;
        }
    }

    public void OpenStunt(Transform icon) {
        if (ServerType == ModeType.StuntMode) {
            RefreshGameListEvent();
        } else {
            MainUIControler.Instance.SendAnaliticsScreenHit("Stunt Mode Mode");
            OpenMode(ModeType.StuntMode);
            SelectIcon.transform.position = icon.position;
        }
    }

    public void OpenKing(Transform icon) {
        if (ServerType == ModeType.KingOfHill) {
            RefreshGameListEvent();
        } else {
            MainUIControler.Instance.SendAnaliticsScreenHit("King Mode Mode");
            OpenMode(ModeType.KingOfHill);
            SelectIcon.transform.position = icon.position;
        }
    }

    /// <summary>
    /// Offline, opens the reconnection prompt in Lobby state and reconnects; online, toggles the
    /// room list.
    /// </summary>
    public void RoomListTrigger() {
        if (!PhotonNetwork.connected) {
            MainUIControler.Instance.OpenReconnection("Attempting to reconnect...", ReconnectionState.Lobby);
            RefeshConection();
        } else {
            RoomListTriggerResponse();
        }
    }

    /// <summary>
    /// The room grid's visibility decides the toggle, and the button text names what the next tap
    /// will do. OpenMode then restarts the player count for the matchmaker's current mode.
    /// </summary>
    public void RoomListTriggerResponse() {
        if (RoomGrid.gameObject.activeSelf) {
            CloseRooms();
            ListButton.text = "Room List";
        } else {
            ListButton.text = "Back";
            RefreshGameListEvent();
        }
        OpenMode(RandomMatchmaker.Instance.CurrentServerType);
    }

    /// <summary>
    /// Hides the grid and destroys its buttons.
    /// </summary>
    public void CloseRooms() {
        RoomGrid.gameObject.SetActive(false);
        DestroyGameList();
    }

    public void QuickPlay() {
        if (CheckConection()) {
            RandomMatchmaker.Instance.JoinRandomGame();
        }       
    }

    /// <summary>
    /// Returns false when offline, and as a side effect opens the reconnection prompt in QuickPlay
    /// state and reconnects; this state is used even when a room-list refresh is the caller.
    /// </summary>
    private bool CheckConection() {
        if (PhotonNetwork.connected) {
            return true;
        } else {
            MainUIControler.Instance.OpenReconnection("Attempting to reconnect...", ReconnectionState.QuickPlay);
            RefeshConection();
            return false;
        }
    }

    /// <summary>
    /// Updates the mode window.
    /// </summary>
    /// <param name="baseMode">Base mode.</param>
    public void UpdateMode(BaseMode baseMode) {
        ModeName.text = baseMode.ModeName;
        ModeDiscrption.text = baseMode.ModeDiscription;
        ModeStats.text = " STATS:\n" + baseMode.GetStats();
        ServerType = baseMode.ThisMode;
        AllRooms = false;
    }

    /// <summary>
    /// Restores the Random texts and ServerType; AllRooms is left as it was.
    /// </summary>
    public void UpdateMode() {
        ModeName.text = "Random Mode";
        ModeDiscrption.text = "Loop through all game modes at random";
        ModeStats.text = string.Empty;
        ServerType = ModeType.Random;
    }
    #endregion

    #region Login
    /// <summary>
    /// Tints both play buttons with ButtonColour, refreshes their state and disables their
    /// colliders so they cannot be pressed, then shows the failure icon and text.
    /// </summary>
    public void LandingFailed() {
        QuickPlayButton.defaultColor = ButtonColour;
        QuickPlayButton.SetState(UIButtonColor.State.Normal, true);
        QuickPlayButton.collider2D.enabled = false;
        
        LobbyPlayButton.defaultColor = ButtonColour;
        LobbyPlayButton.SetState(UIButtonColor.State.Normal, true);
        LobbyPlayButton.collider2D.enabled = false;

        LandingConectingLabel.text = "Not Connected";
        LandingFailedIcon.gameObject.SetActive(true);
    }
    #endregion

    #region Coriutens
    /// <summary>
    /// Waits until the end of the frame. Outside the lobby it shows "Not conected" and starts a new
    /// run every two seconds until the lobby is joined; inside, it sums the player counts of all
    /// rooms per mode.
    /// </summary>
    private IEnumerator CalculatePlayers() {
        yield return new WaitForEndOfFrame();
        if (!PhotonNetwork.insideLobby) {
            for (int i = 0; i < PlayerCounts.Length; i++) {
                PlayerCounts[i].text = "Not conected";
            }
            yield return new WaitForSeconds(2f);
            StartCoroutine(CalculatePlayers());
        } else {
            RoomInfo[] rooms = PhotonNetwork.GetRoomList();
            // Slots in order: Random, StarMode, FlagMode, InfectionMode, EnduranceRaceMode,
            // StuntMode, DeathmatchMode, KingOfHill. Two FlagMode rooms with 3 and 2 players give
            // slot 2 the value 5.
            int[] PlayerNumbers = new int[8];

            foreach (RoomInfo room in rooms) {
                switch ((ModeType)(int)room.CustomProperties["mode"]) {
                    case ModeType.Random:
                        PlayerNumbers[0] += room.PlayerCount;
                        break;
                    case ModeType.StarMode:
                        PlayerNumbers[1] += room.PlayerCount;
                        break;
                    case ModeType.FlagMode:
                        PlayerNumbers[2] += room.PlayerCount;
                        break;
                    case ModeType.InfectionMode:
                        PlayerNumbers[3] += room.PlayerCount;
                        break;
                    case ModeType.EnduranceRaceMode:
                        PlayerNumbers[4] += room.PlayerCount;
                        break;
                    case ModeType.StuntMode:
                        PlayerNumbers[5] += room.PlayerCount;
                        break;
                    case ModeType.DeathmatchMode:
                        PlayerNumbers[6] += room.PlayerCount;
                        break;
                    case ModeType.KingOfHill:
                        PlayerNumbers[7] += room.PlayerCount;
                        break;
                    default:
                        break;
                }
            }

            // Labels are written only when there is one label per slot, and label i shows slot i.
            if (PlayerCounts.Length == PlayerNumbers.Length) {
                for (int i = 0; i < PlayerNumbers.Length; i++) {
                    PlayerCounts[i].text = "Players online:\n" + PlayerNumbers[i];
                }
            }
        }
        
    }
    #endregion

    #region New Room List
    /// <summary>
    /// Exactly one of the two lists is visible: the mode list when isMode is true, otherwise the
    /// lobby list.
    /// </summary>
    private void SwichLobby(bool isMode) {
        ModeList.gameObject.SetActive(isMode);
        LobbyList.gameObject.SetActive(!isMode);
    }

    /// <summary>
    /// Rebuilds the room list first, then shows the lobby list.
    /// </summary>
    public void GoToLobby() {
        RefreshGameListEvent();
        SwichLobby(false);
    }

    /// <summary>
    /// Destroys the room buttons before showing the mode list.
    /// </summary>
    public void GoToMode() {
        CloseRooms();
        SwichLobby(true);
    }
    #endregion
}
