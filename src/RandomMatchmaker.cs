/*
 * Runs online matchmaking and the round cycle for multiplayer sessions over Photon. It creates,
 * joins or randomly joins rooms tagged with a "mode" property, then, on the master client, picks
 * the next game mode and map, counts down, starts the round, shows results and loops. Other
 * clients follow through buffered RPCs sent on the scene PhotonView, so mode, map, timers and
 * bonus-drop state match across players. Shared fields such as gameMode, nextGameMode,
 * nextGameModeTimer, resultsScreen and the result timers are driven each frame by Update. They are
 * changed by Photon callbacks and RPC handlers in the order master-pick, SetNextGameMode,
 * countdown, SetGameMode, EndCurrentGame, RemoveResults.
 */
using System;
using ExitGames.Client.Photon;
using UnityEngine;
using MoreGamers;

public class RandomMatchmaker : Photon.MonoBehaviour
{
	public static RandomMatchmaker Instance = null;
	
	/// <summary>
	/// Keeps one live instance: a second copy is switched off and destroyed at once, so only the
	/// first survives scene loads and stays reachable through Instance.
	/// </summary>
	void Awake()
	{
		if(Instance)
		{
			//if we have another instance destroy it this is a singleton!
			this.gameObject.SetActive(false);
			DestroyImmediate(this.gameObject);
		}
		else
		{
			DontDestroyOnLoad(this);
			Instance = this;
		}
	}
	
	/// <summary>
	/// The PhotonView on this object; every RPC in this class is sent through it, so Start must run
	/// before any RPC or SendTime call.
	/// </summary>
	private PhotonView ScenePhotonView;
	
	public int maxPlayers = 6;
	public int maxPlayersDM = 8;
	public ModeType CurrentServerType = ModeType.EnduranceRaceMode;
	private Car _currentCar;
	private RoomOptions roomOptions;
	/// <summary>
	/// Mode of the last finished round, paired with lastModeCounter so GetRandomMode can avoid a
	/// third straight round of the same mode.
	/// </summary>
	private ModeType lastMode = ModeType.FreeRoam;
	/// <summary>
	/// Upper bound for the random roll in GetRandomMode; it matches the six cases 0 to 5 in its
	/// switch.
	/// </summary>
	private int numGameModes = 6;
	private MapSelection nextMap = MapSelection.ClassicMap; // The map that will be used next game
	
	//Debug Info
	public bool DebugInfo;
	public GameObject DebugHostIndicator;
	
	private float goTimer;
	private PhotonView pv;
	private GameObject[] gos;
	/// <summary>
	/// Room property keys exposed in the lobby listing; the "mode" key must be listed here for
	/// JoinRandomRoom's property filter to match rooms.
	/// </summary>
	private string[] _roomPropertiesInLobby = {"mode"};
	
	public GameObject PhotonControl;
	private PhotonController pControl;
	
	private float playerUpdateTimer;
	
	// Game modes
	public BaseMode gameMode; // The current game mode
	private ModeType nextGameMode = ModeType.Random; // The game mode that will be used next game
	
	/// <summary>
	/// Seconds left before the chosen next mode starts; 10 when set by the master, and a value of 0
	/// or below means no countdown is running.
	/// </summary>
	private float nextGameModeTimer;
	/// <summary>
	/// Count of consecutive finished rounds of lastMode: 1 after a mode change, then +1 for each
	/// repeat.
	/// </summary>
	private int lastModeCounter;
	
	// Game mode scripts
	public FlagMode flagMode;
	public EnduranceRaceMode enduranceRaceMode;
	public CoinMode coinMode;
	public InfectionMode infectionMode;
	public RaceMode raceMode;
	public ShootingMode shootingMode;
	public StuntMode stuntMode;
	public RaceBattleMode raceBattleMode;
	public KingOfTheHillMode kingOfTheHillMode;
	
	public MapHolder mapList;
	public MapController gameMap;
	
	// End game / results
	private float resultsTimer;
	/// <summary>
	/// Seconds the results screen stays up after the 2 second resultsDelay runs out.
	/// </summary>
	private int resultsTimeLimit = 20;
	private bool resultsScreen;
	/// <summary>
	/// Countdown started at 2 by EndCurrentGame; the frame it drops below zero, Update shows the
	/// results once and sets it back to 0.
	/// </summary>
	private float resultsDelay;

	public static bool repairTires = false;

	// Lobby fail
	private int createRoomFail = 0;
	public float lobbyRefreshTimer = 0;
	private float lobbyRefreshReset = 10;

	/// <summary>
	/// Seconds spent waiting for a create or join reply; -1 means no request is pending, and Update
	/// raises a timeout error past 5.
	/// </summary>
	private float loadingTimeout = -1;

	//ToggleCam/ Ad Button
	private GameObject camButton;
	private GameObject menuButton;
	float camButtonOriginalY;
	float menuButtonOriginalY;
	Vector2 adSize = new Vector2();
	
	//Bonus Drop
	public bool BonusDrop = false; //if the bonus drop is active this match or not. Default should be false(off).
	public GameObject BonusPlane;
	public GameObject BonusDropCrate;
	float BonusDropTimer;
	float BonusDropTimeLimit = 40f;
	int BonusDropReward;
	int BonusDropUncommon = 10;
	int BonusDropRare = 20;
	int BonusDropLegendary = 50;
	
	//Host Problem
	private float hostTimeout;
	string nextcolour = string.Empty;
	
	/// <summary>
	/// Falls back to the name "Guest" when none is saved, and sets a default room size that
	/// SetRoomOptions later replaces.
	/// </summary>
	void Start()
	{
		if (SaveGameHandler.instance.GetPlayerName() == string.Empty) SaveGameHandler.instance.SetPlayerName("Guest");
		ScenePhotonView = GetComponent<PhotonView>();
		
		// Makes clients load whatever scene the master client loads.
		PhotonNetwork.automaticallySyncScene = true;
		
		roomOptions = new RoomOptions();
		roomOptions.MaxPlayers = (byte)maxPlayers;
		
		lobbyRefreshTimer = 0;
	}
	
	void OnJoinedLobby()
	{
		Debug.Log("<b>Automatically Joined Lobby</b>"); // Test if it worked
		
		CustomPropertiesHelper.instance.GenerateHashtable();
	}
	
	void OnConnectedToMaster()
	{
		Debug.Log("<b>Connected to master instead.</b>"); // Test if it worked
	}
	
	/// <summary>
	/// Reached after JoinRandomGame finds no matching room; the new room reuses roomOptions from
	/// that call, so it carries the same "mode" property and player cap.
	/// </summary>
	void OnPhotonRandomJoinFailed()
	{
		Debug.Log ("Couldn't join random room, creating one instead");
		MainUIControler.Instance.SetLoading(true, "Creating\nSession");
		PhotonNetwork.CreateRoom(PhotonNetwork.playerName + "'s game", roomOptions, TypedLobby.Default);
	}
	
	/// <summary>
	/// Random has no single mode script, so the UI is updated without one in that case.
	/// </summary>
	public void ChangeServerMode(ModeType NewServerType)
	{
		CurrentServerType = NewServerType;
		if (CurrentServerType != ModeType.Random) MainUIControler.Instance.UpdateGameMode(GetMode(CurrentServerType));
		else MainUIControler.Instance.UpdateGameMode();
	}
	
	/// <summary>
	/// Steps forward through the mode values up to the one at index (name count - 2), then wraps to
	/// Random; with 10 names, values 0 to 8 cycle and 8 goes to Random.
	/// </summary>
	public void NextModeType()
	{
		if (CurrentServerType < (ModeType)(Enum.GetNames(typeof(ModeType)).Length - 2)) CurrentServerType = CurrentServerType + 1;
		else CurrentServerType = ModeType.Random;
		Debug.Log ("number of players: " + PhotonNetwork.countOfPlayers);
	}
	
	/// <summary>
	/// Steps backward; from value 0 it wraps to (name count - 2), the same upper end NextModeType
	/// uses.
	/// </summary>
	public void PreviousModeType()
	{
		if (CurrentServerType > 0) CurrentServerType = CurrentServerType - 1;
		else CurrentServerType = (ModeType)(Enum.GetNames(typeof(ModeType)).Length - 2);
	}
	
	/// <summary>
	/// Starts the 5 second timeout in Update and names the room after the player; a name clash is
	/// handled in OnPhotonCreateRoomFailed.
	/// </summary>
	public void NewGame()
	{
		MainUIControler.Instance.SetLoading(true, "Creating\nSession");
		loadingTimeout = 0;
		PhotonNetwork.playerName = SaveGameHandler.instance.GetPlayerName();
		
		SetRoomOptions();
		
		PhotonNetwork.CreateRoom(PhotonNetwork.playerName + "'s game", roomOptions, TypedLobby.Default);
	}
	
	public void JoinExisting(string gameName)
	{
		MainUIControler.Instance.SetLoading(true, "Joining\nSession");
		loadingTimeout = 0;
		PhotonNetwork.playerName = SaveGameHandler.instance.GetPlayerName();
		
		PhotonNetwork.JoinRoom(gameName);
	}
	
	/// <summary>
	/// Matches only rooms whose "mode" property equals CurrentServerType and whose size equals the
	/// current maxPlayers; when none exists OnPhotonRandomJoinFailed creates one.
	/// </summary>
	public void JoinRandomGame()
	{
		MainUIControler.Instance.SetLoading(true, "Joining\nSession");
		loadingTimeout = 0;
		PhotonNetwork.playerName = SaveGameHandler.instance.GetPlayerName();
		
		SetRoomOptions();
		PhotonNetwork.JoinRandomRoom(roomOptions.CustomRoomProperties, (byte)maxPlayers);
	}
	
	/// <summary>
	/// Drops back to the coin mode script with no chosen next mode, so a later room starts from the
	/// free-roam state.
	/// </summary>
	public void OnLeftRoom()
	{
		gameMode.ModeActive = false;
		gameMode = coinMode;
		nextGameMode = ModeType.Random;
	}
	
	/// <summary>
	/// Writes CurrentServerType into the room's "mode" property and picks the player cap from the
	/// matching mode script; for Random, GetMode falls back to coinMode, so coinMode's deathmatch
	/// flag decides the cap.
	/// </summary>
	void SetRoomOptions()
	{
		Hashtable CustomRoomProperties = new Hashtable();
		CustomRoomProperties.Add("mode", (int)CurrentServerType);
		// adds the property to the already created hashtable
		
		if (GetMode(CurrentServerType).DeathMAtchMode)
		{
			roomOptions.MaxPlayers = (byte)maxPlayersDM;
		}
		else
		{
			roomOptions.MaxPlayers = (byte)maxPlayers;
		}
		roomOptions.CustomRoomProperties = CustomRoomProperties;
		roomOptions.CustomRoomPropertiesForLobby = _roomPropertiesInLobby; // Make these keys available in lobby
	}
	
	public void OnPhotonCreateRoomFailed(object[] codeAndMsg)
	{
		// Up to five retries, each with a random 0 to 9999 suffix on the room name; the counter is
		// reset only in OnJoinedRoom.
		if ((short)codeAndMsg[0] == 32766 && createRoomFail < 5) // Room already exists error
		{
			SetRoomOptions();
			PhotonNetwork.CreateRoom(PhotonNetwork.playerName + "'s game" + UnityEngine.Random.Range(0, 10000), roomOptions, TypedLobby.Default);
			createRoomFail++;
		}
		else
		{
			Debug.Log ("Code&Msg: " + codeAndMsg.Length);
			Debug.Log("Failed to create room. Error code: " + codeAndMsg[0]);
			Debug.Log("Failed to create room. " + (string)codeAndMsg[1]);
			Debug.Log ("Error object: " + codeAndMsg[0].GetType());
			// Stops the loading timeout so Update does not also raise a timeout error over this
			// one.
			loadingTimeout = -1;
			MainUIControler.Instance.OpenError("Error: " + codeAndMsg[0], "Failed to create room. " + (string)codeAndMsg[1]);
		}
	}

	public void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
		Debug.Log("Failed to join room. Error code: " + codeAndMsg[0]);
		Debug.Log("Failed to join room. " + (string)codeAndMsg[1]);
		loadingTimeout = -1;
		MainUIControler.Instance.OpenError("Error: " + codeAndMsg[0], "Failed to join room. " + (string)codeAndMsg[1]);
	}

	/// <summary>
	/// Master only: pushes the round timer to other clients, then reschedules itself every 5
	/// seconds while more than 20 seconds remain, so syncing stops during the final 20 seconds;
	/// CancelInvoke stops duplicate chains when it is called from several places.
	/// </summary>
	public void SendTime()
	{
		if (PhotonNetwork.isMasterClient)
		{
			ScenePhotonView.RPC("SyncModeTimer", PhotonTargets.Others, new object[1] { gameMode.modeTimer });
			CancelInvoke("SendTime");
			if (gameMode.modeTimer > 20) Invoke("SendTime", 5);
		}
	}
	
	/// <summary>
	/// Clears the loading state, turns on the Photon controller on the first room, and reads the
	/// mode from the room's "mode" property. A master alone in the room resets achievement state
	/// for free roam before switching the map.
	/// </summary>
	void OnJoinedRoom()
	{
		Debug.Log("Joined Room: " + PhotonNetwork.room.name);
		MainUIControler.Instance.SetLoading(false, string.Empty);
		
		
		if (!ControlScript.Instance.multiPlayer)
		{
			ControlScript.Instance.startMultiPlayer();
		}
		
		if (!PhotonControl.activeSelf)
		{
			// The photon controller stays off until the first room, then is switched on
			PhotonControl.SetActive(true);
		}
		
		// This cast requires the room to carry the "mode" key, which rooms made through
		// SetRoomOptions always have.
		CurrentServerType = (ModeType)((int)PhotonNetwork.room.customProperties["mode"]);
		
		infectionMode.ResetZombie();
		
		createRoomFail = 0;

		hostTimeout = 15;

		loadingTimeout = -1;
		
		Analytics.gua.sendEventHit("Started Game", SaveGameHandler.instance.GetCar().name, CustomPropertiesHelper.instance.pattern + " - " + CustomPropertiesHelper.instance.paintType, -1);
		PhotonNetwork.player.SetScore(0);
		
		MainUIControler.Instance.SetMultiGameUI(ModeType.FreeRoam);
		
		if (PhotonNetwork.isMasterClient)
		{
			Debug.Log ("We are Master");
			
			if (PhotonNetwork.playerList.Length < 2)
			{
				Debug.Log("Going to Free Roam");
				gameMode.ModeActive = false;
				AchievementTriggerManager.Instance.CurrentMode = ModeType.FreeRoam;
				AchievementTriggerManager.Instance.ResetTrackers();
				
				AchievementTriggerManager.Instance.GameWon = false;
				
				AchievementTriggerManager.Instance.SurvivorWin = false;
				AchievementTriggerManager.Instance.PodiumFinish = false;
			}
			
			// Set to true at each free-roam or between-round step and to false when a round starts
			// with more than one player.
			repairTires = true;
			mapList.SwichMap();
			
			
			if (DebugInfo)
			{
				DebugHostIndicator.SetActive(true);
			}
		}
		
		if (!ControlScript.Instance.premiumVersion && !ControlScript.Instance.unlockedPremiumVersion)
		{
			FogAdmob.Instance.LoadInterstitialAd(false);
		}
		
		DB.Log(DB.Sonny, "CURRENT NAME: " + PhotonNetwork.playerName);
		
	}
	
	/// <summary>
	/// When the master is left alone outside the results screen, it ends the round, resets score,
	/// achievements and zombie effects, clears the next mode and removes any bonus plane or crate.
	/// With others still present, only the infection mode is told about the leaver.
	/// </summary>
	void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		if(PhotonNetwork.isMasterClient)
		{
			Debug.Log ("We are Master");
			
			
			if (DebugInfo)
			{
				DebugHostIndicator.SetActive(true);
			}
			
			if (PhotonNetwork.playerList.Length < 2 && !resultsScreen) // Return to free roam
			{
				MainUIControler.Instance.SetMultiGameUI(ModeType.FreeRoam); 
				Debug.Log ("<i>Set Waiting for players</i>");
				gameMode.Finished(false); // game set to inactive
				
				Debug.Log ("Going to Free Roam");
				AchievementTriggerManager.Instance.CurrentMode = ModeType.FreeRoam;
				
				AchievementTriggerManager.Instance.GameWon = false;
				AchievementTriggerManager.Instance.PodiumFinish = false;
				AchievementTriggerManager.Instance.SurvivorWin = false;
				
				AchievementTriggerManager.Instance.ResetTrackers();
				
				PhotonNetwork.player.SetScore(0);
				
				gameMode = coinMode;
				nextGameMode = ModeType.Random;
				
				PhotonController.Instance.playerCar.rigidbody.isKinematic = false;
				
				infectionMode.RemoveZombieEffects();
				
				nextGameMode = ModeType.Random; // ensure that we don't use the old random modes
				
				// Cancels any running pre-round countdown so Update will not start a round for one
				// player.
				nextGameModeTimer = -1;
				
				repairTires = true;
				
				SendTime();
				
				if (BonusPlane != null)
				{
					PhotonNetwork.Destroy(BonusPlane);
				}
				
				if (BonusDropCrate != null)
				{
					PhotonNetwork.Destroy(BonusDropCrate);
				}
			}
			else if (!resultsScreen)
			{
				if (gameMode.ThisMode == ModeType.InfectionMode)
				{
					gameMode.PlayerDisconnected();
				}
			}
		}
		
		MainUIControler.Instance.PlayPlayerJoined(player.name, false);
	}
	
	/// <summary>
	/// The master brings the newcomer up to date. During a round it sends the current mode, map and
	/// timer; with none running it starts a new pick and 10 second countdown once two players are
	/// present. During a countdown it sends the pending mode and the remaining time; during results
	/// it sends -1 so the newcomer waits.
	/// </summary>
	void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		if(PhotonNetwork.isMasterClient)
		{
			if (gameMode.ModeActive)
			{
				if (!resultsScreen)
				{
					// Sent to Others so existing players do not restart the running mode.
					ScenePhotonView.RPC("SetGameMode", PhotonTargets.Others, new object[2] { (byte)gameMode.ThisMode, (byte)gameMap.thisMap});
					SendTime();
				}
				else
				{
					ScenePhotonView.RPC("SyncModeTimer", PhotonTargets.Others, new object[1] { -1f });
				}
			}
			else if (nextGameModeTimer <= 0 && PhotonNetwork.playerList.Length >= 2 && !resultsScreen)
			{
				// Player joined and a new game was available to start!
				NewGameMode();
				Debug.Log ("Starting " + nextGameMode + " In " + nextMap);
				ScenePhotonView.RPC("SetNextGameMode", PhotonTargets.All, new object[2] { (byte)nextGameMode, (byte)nextMap} );
				SendTime();
				
				nextGameModeTimer = 10f;
				
			}
			else if (PhotonNetwork.playerList.Length >= 2 && !resultsScreen)
			{
				ScenePhotonView.RPC("SetNextGameModeLate", PhotonTargets.Others, new object[2] { (byte)nextGameMode, (byte)nextMap} );
				ScenePhotonView.RPC("SetNextGameModeTimerLate", PhotonTargets.Others, new object[1] { nextGameModeTimer } );
			}
			else if (resultsScreen)
			{
				ScenePhotonView.RPC("SyncModeTimer", PhotonTargets.Others, new object[1] { -1f });
			}
		}
		
		gameMode.Connected();
		
		MainUIControler.Instance.PlayPlayerJoined(player.name, true);
	}
	
	/// <summary>
	/// Runs three independent timers in order: the create or join timeout, the pre-round countdown
	/// that ends in SetGameMode, and the results sequence of delay, display and removal.
	/// </summary>
	void Update()
	{
		if (loadingTimeout >= 0)
		{
			if (loadingTimeout > 5)
			{
				loadingTimeout = -1;
				MainUIControler.Instance.OpenError("Error: 408", "Connection timed out.");
			}
			else loadingTimeout += Time.deltaTime;
		}
		
		if(!PhotonNetwork.inRoom) return;
		
		// Handle a round finishing and getting ready for the next
		if (nextGameModeTimer > 0)
		{
			nextGameModeTimer -= Time.deltaTime;
			MainUIControler.Instance.UpdateMultiModeUI(gameMode, nextGameModeTimer, CurrentServerType);
		}
		else if(PhotonNetwork.isMasterClient && nextGameMode != ModeType.Random && !gameMode.ModeActive && !resultsScreen && PhotonNetwork.playerList.Length > 1)
		{
			Debug.Log ("gameMode switching to nextGameMode: " + nextGameMode + " On map " + nextMap);
			ScenePhotonView.RPC("SetGameMode", PhotonTargets.All, new object[2] { (byte)nextGameMode, (byte)nextMap} );
		}
		
		if (resultsDelay > 0) resultsDelay -= Time.deltaTime;
		else if (resultsDelay < 0)
		{
			resultsDelay = 0;
			gameMode.ShowResults();
			
			ControlScript.Instance.DisableMobileControls();

			AchievementTriggerManager.Instance.PlayerCount = PhotonNetwork.playerList.Length;
			AchievementTriggerManager.Instance.GameModeEnded();

			AnalyticsTracker.Instance.GameModeEnded();

			// Only non-master clients without a premium unlock see the interstitial.
			if (!PhotonNetwork.isMasterClient && !ControlScript.Instance.premiumVersion && !ControlScript.Instance.unlockedPremiumVersion)
			{
				Debug.Log ("Show Interstitial");
				PhotonController.Instance.ShowingAdvert = true;
				FogAdmob.Instance.ShowInterstitialAd();
			}
		}
		
		// The results countdown only starts after the 2 second delay has finished and reset
		// resultsDelay to exactly 0.
		if (resultsTimer > 0 && resultsDelay == 0)
		{
			resultsTimer -= Time.deltaTime;
			MainUIControler.Instance.UpdateTimer(resultsTimer);
		}
		else if (resultsTimer <= 0 && resultsScreen)
		{
			if (PhotonNetwork.isMasterClient)
			{
				// Broadcast each frame until the RPC runs locally and clears resultsScreen.
				ScenePhotonView.RPC("RemoveResults", PhotonTargets.All, new object[0]);
			}
			else if (hostTimeout > 0)
			{
				hostTimeout -= Time.deltaTime;
			}
		}
		
	}
	
	/// <summary>
	/// Passes the new map to the current mode; a master alone gets the last argument true and
	/// JoinedGame false, while every other case passes false.
	/// </summary>
	public void SetMap(MapController newmap)
	{
		gameMap = newmap;
		
		if (PhotonNetwork.isMasterClient)
		{
			if (PhotonNetwork.playerList.Length > 1)
			{
				gameMode.MultiplayerSetup(newmap, true, photonView, false);
			}
			else
			{
				gameMode.JoinedGame = false;
				gameMode.MultiplayerSetup(newmap, true, photonView, true);
			}
		}
		else
		{
			gameMode.MultiplayerSetup(newmap, true, photonView, false);
		}
	}
	
	/// <summary>
	/// Maps a roll of 0 to 5 onto six modes. After two straight rounds of lastMode (counter equal
	/// to 2), it keeps rolling until the result differs from lastMode. Each pass maps the current
	/// roll and then draws the next one.
	/// </summary>
	ModeType GetRandomMode()
	{
		int rand = UnityEngine.Random.Range(0, numGameModes);
		ModeType NewMode = ModeType.StarMode;
		
		if (lastModeCounter == 2)
		{
			do
			{
				switch (rand)
				{
				case 0:
					NewMode = ModeType.StarMode;
					break;
				case 1:
					NewMode = ModeType.InfectionMode;
					break;
				case 2:
					NewMode = ModeType.FlagMode;
					break;
				case 3:
					NewMode = ModeType.EnduranceRaceMode;
					break;
				case 4:
					NewMode = ModeType.StuntMode;
					break;
				case 5:
					NewMode = ModeType.KingOfHill;
					break;
				default:
					NewMode = ModeType.StarMode;
					break;
				}
				rand = UnityEngine.Random.Range(0, numGameModes);
			}
			while (lastMode == NewMode);
		}
		else
		{
			switch (rand)
			{
			case 0:
				NewMode = ModeType.StarMode;
				break;
			case 1:
				NewMode = ModeType.InfectionMode;
				break;
			case 2:
				NewMode = ModeType.FlagMode;
				break;
			case 3:
				NewMode = ModeType.EnduranceRaceMode;
				break;
			case 4:
				NewMode = ModeType.StuntMode;
				break;
			case 5:
				NewMode = ModeType.KingOfHill;
				break;
			default:
				NewMode = ModeType.StarMode;
				break;
			}
		}
		return NewMode;
	}
	
	/// <summary>
	/// Master only: picks the configured mode, or a random one under Random, then a random map,
	/// switches to that map and gives the round a 50% bonus-drop chance.
	/// </summary>
	void NewGameMode()
	{
		nextGameMode = CurrentServerType;
		if (nextGameMode == ModeType.Random)
		{
			nextGameMode = GetRandomMode();
		}
		
		nextMap = mapList.GetRandomMap(); // Random next map selection
		ChangeMap(nextMap);
		Debug.Log ("Next game mode chosen is: " + nextGameMode);
		
		//BonusDrop picker. There's a 50% chance for Bonus Drops in each game mode.
		int BonusDropRnd = UnityEngine.Random.Range(1,3);
		
		if (BonusDropRnd == 2)
		{
			BonusDrop = true;
		}
	}
	
	/// <summary>
	/// Runs on every client. It closes results and resets score and achievement trackers. With
	/// fewer than two players it returns to free roam. Otherwise the master picks the next mode and
	/// map, broadcasts them and starts the 10 second countdown.
	/// </summary>
	[PunRPC]
	void RemoveResults()
	{
		MainUIControler.Instance.FadeControls(1f);
		MainUIControler.Instance.CloseResults();
		resultsTimer = 0;
		hostTimeout = 25;
		resultsScreen = false;
		PhotonNetwork.player.SetScore (0);

		AchievementTriggerManager.Instance.ResultsScreen = false;
		
		AchievementPopupManager.Instance.PlayPopup();
		
		Debug.Log ("Going to Free Roam");
		AchievementTriggerManager.Instance.CurrentMode = ModeType.FreeRoam;
		
		AchievementTriggerManager.Instance.GameWon = false;
		AchievementTriggerManager.Instance.PodiumFinish = false;
		AchievementTriggerManager.Instance.SurvivorWin = false;
		
		AchievementTriggerManager.Instance.ResetTrackers();
		
		repairTires = false;
		
		if (PhotonNetwork.playerList.Length < 2)
		{
			gameMode.ModeActive = false;
			gameMode = coinMode;
			nextGameMode = ModeType.Random;
			
			AchievementTriggerManager.Instance.CurrentMode = ModeType.FreeRoam;
			
			AchievementTriggerManager.Instance.ResetTrackers();
			
			AchievementTriggerManager.Instance.GameWon = false;
			
			AchievementTriggerManager.Instance.SurvivorWin = false;
			AchievementTriggerManager.Instance.PodiumFinish = false;
			
			MainUIControler.Instance.SetMultiGameUI(ModeType.FreeRoam);
			
		}
		else if (PhotonNetwork.isMasterClient)
		{
			// start the next game
			
			NewGameMode();
			
			Debug.Log ("Results Finished now Starting " + nextGameMode + " In " + nextMap);
			ScenePhotonView.RPC("SetNextGameMode", PhotonTargets.All, new object[2] { (byte)nextGameMode, (byte)nextMap} );
			SendTime();
			
			nextGameModeTimer = 10f;
		}
	}
	
	[PunRPC]
	void SetBonusPlane(bool value)
	{
		BonusDrop = value;
	}
	
	#region BonusDrop
	/// <summary>
	/// Creates the crate as a room-owned scene object, so it stays when the creating player leaves.
	/// </summary>
	public void SpawnBonusCrate(Vector3 dropZone, Quaternion rotation)
	{
		
		float cargoYposition = gameMap.CargoYPosition;
		BonusDropCrate = PhotonNetwork.InstantiateSceneObject("Crate", dropZone, rotation, 0, null);
		
	}
	
	public void RemoveBonusCrate()
	{
		if (BonusDropCrate != null)
		{
			PhotonNetwork.Destroy(BonusDropCrate);
		}
		// Tells every client to check whether it still holds an uncollected reward.
		ScenePhotonView.RPC ("CheckCrateMissed", PhotonTargets.All);
	}
	
	/// <summary>
	/// A non-zero reward means this client never collected the crate, so it gets the missed message
	/// and the reward is cleared.
	/// </summary>
	[PunRPC]
	void CheckCrateMissed()
	{
		if (BonusDropReward > 0)
		{
			BonusDropReward = 0;
			MainUIControler.Instance.SendUIMessage("You missed the drop!", 4f);
		}
	}
	
	/// <summary>
	/// Pays coins and experience equal to the reward, then clears it so CheckCrateMissed skips this
	/// player; a zero reward falls back to the uncommon amount of 10.
	/// </summary>
	public void CollectedBonusCrate(Transform droppos)
	{
		if (BonusDropReward == 0) BonusDropReward = BonusDropUncommon; // solo testing
		
		CurrencyManager.Instance.Deposit(BonusDropReward);
		PlayerLevel.Instance.GiveEXP(BonusDropReward);
		
		MainUIControler.Instance.SendUIMessage("You won " + BonusDropReward + " coins!", 4f);
		MainUIControler.Instance.playScorePopUp(droppos, BonusDropReward, 0f);
		
		SaveGameHandler.instance.IncrementScore("BonusDropsCollected", 1);
		
		AchievementTriggerManager.Instance.CollectedBonusCrate();
		
		BonusDropReward = 0;
		ScenePhotonView.RPC("ReduceDropTimer", PhotonTargets.All);
	}
	
	[PunRPC]
	void ReduceDropTimer()
	{
		
		// Looks the crate up by tag because only the creator holds the reference returned by
		// InstantiateSceneObject.
		BonusDropCrate = GameObject.FindGameObjectWithTag("BonusCrate");
		if (BonusDropCrate != null)
		{
			BonusDropCrate.GetComponent<BonusCrate>().ReduceTimer();
		}
	}
	
	
	/// <summary>
	/// Rolls 1 to 100 for the crate value: 1 to 50 gives 10, 51 to 80 gives 20 and 81 to 100 gives
	/// 50, so a roll of 73 gives 20. The reward then goes to all clients with the drop zone.
	/// </summary>
	public void SetSpawnPlane(Vector3 newDropZone, float newFlightY)
	{
		float rnd = UnityEngine.Random.Range(1, 101);
		if (rnd <= 50)
		{
			BonusDropReward = BonusDropUncommon;
		}
		else if (rnd <= 80)
		{
			BonusDropReward = BonusDropRare;
		}
		else
		{
			BonusDropReward = BonusDropLegendary;
		}
		ScenePhotonView.RPC("SpawnPlane", PhotonTargets.All, new object[3] {newDropZone, newFlightY, BonusDropReward} );
		
	}
	
	[PunRPC]
	void SpawnPlane(Vector3 newDropZone, float newFlightY, int newBonusDropReward)
	{
		// The master already set its reward in SetSpawnPlane, so only other clients locate the
		// plane by tag and take over the reward; with no plane found, the reward is left
		// unchanged.
		if (!PhotonNetwork.isMasterClient)
		{
			BonusPlane = GameObject.FindGameObjectWithTag("CargoPlane");
			if(BonusPlane)
			{
				try
				{
					BonusPlane.GetComponent<CargoPlane>().PhotonInit(newDropZone, newFlightY);
				}
				catch (Exception)
				{
				}
				
				BonusDropReward = newBonusDropReward;
			}
		}
	}
	
	#endregion
	
	
	/// <summary>
	/// Runs on every client. It ends the mode, starts the 2 second delay and the 20 second results
	/// timer, and updates the repeat counter used by GetRandomMode. It removes bonus objects and
	/// saves locally.
	/// </summary>
	[PunRPC]
	void EndCurrentGame(bool zombiesWinSync = false)
	{
		MainUIControler.Instance.EndMultiPlayer();
		gameMode.Finished(zombiesWinSync);
		
		resultsTimer = resultsTimeLimit;
		hostTimeout = 3;
		resultsScreen = true;


		AchievementTriggerManager.Instance.ResultsScreen = true;
		
		resultsDelay = 2;

		// Example: StuntMode ending after a FlagMode round sets the counter to 1; a second
		// StuntMode round raises it to 2, so the next random pick avoids StuntMode.
		if (lastMode != gameMode.ThisMode)
		{
			lastMode = gameMode.ThisMode;
			lastModeCounter = 1;
		}
		else
			lastModeCounter++;
		
		repairTires = true;

		if (BonusPlane != null)
		{
			PhotonNetwork.Destroy(BonusPlane);
		}
		
		if (BonusDropCrate != null)
		{
			PhotonNetwork.Destroy(BonusDropCrate);
		}
		
		SaveGameHandler.instance.SaveLocal();
	}
	
	[PunRPC]
	void UpdateSpawningCoins(int currentSpawningCoins)
	{
		// The cast is guarded by the mode check, since coinMode is the script that GetMode returns
		// for StarMode.
		if (gameMode.ThisMode == ModeType.StarMode)
		{
			((CoinMode)gameMode).spawningCoins = currentSpawningCoins;
		}
	}
	
	
	/// <summary>
	/// Starts the round on each client. A client holding a different mode switches scripts and sets
	/// it up first. It counts one use of the equipped car when more than one player is present.
	/// Setting ModeActive at the end stops Update from sending this RPC again.
	/// </summary>
	[PunRPC]
	void SetGameMode(byte newModeByte, byte MapByte)
	{
		ModeType newMode = (ModeType)newModeByte;
		
		if (gameMode.ThisMode != newMode)
		{
			ChangeMode(newMode);
			
			if (!gameMode.ModeActive)
			{
				MainUIControler.Instance.SetUpMultiGameMode(gameMode, false);
				
				gameMode.JoinedGame = true;
				gameMode.MultiplayerSetup(gameMap, true, photonView, false);
				gameMode.BeginMode();
			}
		}
		else if (!gameMode.ModeActive)
		{
			gameMode.BeginMode();
		}

		AchievementTriggerManager.Instance.ResetTrackers();

		if (PhotonNetwork.playerList.Length != 1)
		{
			repairTires = false;
			
			String carName = ControlScript.Instance.carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle()).GetSaveName;
			SaveGameHandler.instance.IncreaseCarUsage(carName);
		}

		SendTime();
		
		gameMode.ModeActive = true;
	}
	
	/// <summary>
	/// Prepares the next round on every client. It switches the mode script, closes any results
	/// screen, resets score and sets up the mode UI. The 10 second countdown it starts matches the
	/// master's, so clients stay in step.
	/// </summary>
	[PunRPC]
	void SetNextGameMode(byte nextModeByte, byte newMapByte)
	{
		ModeType newModeType = (ModeType)nextModeByte;
		
		nextGameMode = newModeType; // Set the mode that will be used next game
		ChangeMode(nextGameMode);

		gameMode.JoinedGame = false;
		
		if (resultsScreen)
		{
			RemoveResults();
		}
		
		PhotonNetwork.player.SetScore(0);
		
		MainUIControler.Instance.SetUpMultiGameMode(gameMode, true);
		
		gameMode.MultiplayerSetup(gameMap, true, photonView, false);
		
		repairTires = true;
		
		nextGameModeTimer = 10f; // Set the timer for the player with the wrong mode
		
		MainUIControler.Instance.SendUIMessage(string.Empty, 1f);
		
	}
	
	/// <summary>
	/// Used for players joining during a countdown: the same setup as SetNextGameMode but without
	/// closing results or setting the timer, which SetNextGameModeTimerLate sends right after.
	/// </summary>
	[PunRPC]
	void SetNextGameModeLate(byte nextModeByte, byte newMapByte)
	{
		ModeType newModeType = (ModeType)nextModeByte;
		
		nextGameMode = newModeType; // Set the mode that will be used next game
		ChangeMode(newModeType);

		gameMode.JoinedGame = false;
		
		PhotonNetwork.player.SetScore(0);
		
		MainUIControler.Instance.SetUpMultiGameMode(gameMode, true);
		
		gameMode.MultiplayerSetup(gameMap, true, photonView, false);
		
		repairTires = true;
	}
	
	/// <summary>
	/// Swaps the active mode script while carrying the round timer across. Example: the old script
	/// at 45 is set to -1 and the new one gets 45; a timer of -1 or lower is not carried.
	/// </summary>
	void ChangeMode(ModeType newMode)
	{
		nextGameMode = newMode;
		gameMode.ModeActive = false;
		
		float currentTimerValue = -1f;
		
		if (gameMode.modeTimer > -1)
		{
			currentTimerValue = gameMode.modeTimer;
			gameMode.modeTimer = -1;
		}
		
		if (newMode != gameMode.ThisMode)
		{
			gameMode = GetMode(newMode);
		}
		
		if (currentTimerValue > -1)
		{
			gameMode.modeTimer = currentTimerValue;
		}
		
	}
	
	/// <summary>
	/// Maps a mode value to its script; values without a case, Random among them, log an error and
	/// return coinMode.
	/// </summary>
	BaseMode GetMode(ModeType Mode)
	{
		
		switch (Mode)
		{
		case ModeType.StarMode:
			return(coinMode);
		case ModeType.FlagMode:
			return(flagMode);
		case ModeType.InfectionMode:
			return(infectionMode);
		case ModeType.EnduranceRaceMode:
			return(enduranceRaceMode);
		case ModeType.DeathmatchMode:
			return(shootingMode);
		case ModeType.RaceBattleMode:
			return(raceBattleMode);
		case ModeType.StuntMode:
			return(stuntMode);
		case ModeType.KingOfHill:
			return(kingOfTheHillMode);
		case ModeType.RaceMode:
			return(raceMode);
		default:
			Debug.Log ("mode error");
			return(coinMode);
		}
		
	}
	
	/// <summary>
	/// Records the next map and switches to it. When a map is already loaded, it first turns off
	/// world position tracking and unparents the player car. The mode is set up on the new map only
	/// if it already matches nextGameMode; otherwise SetGameMode or SetNextGameMode sets it up
	/// later.
	/// </summary>
	void ChangeMap(MapSelection newMap)
	{
		GameObject playerCar = ControlScript.Instance.newVehicle;
		nextMap = newMap;
		
		if (gameMap)
		{
			PositionTracker.Instance.WorldPositionToggle(false);
			
			if ( playerCar != null)
			{
				playerCar.transform.parent = null;
			}
			
			if (gameMode.ThisMode == nextGameMode) // The mode is the same, don't reload the mode script
			{
				mapList.SwichMap(nextMap);
				
				gameMode.MultiplayerSetup(gameMap, true, ScenePhotonView, false);
			}
			else // wrong game type, reload that 
			{
				Debug.Log ("wrongmode");
				mapList.SwichMap(nextMap);
				
				// We get this in the setGamemode
			}
		}
		else
		{
			mapList.SwichMap(nextMap);
		}
	}
	
	/// <summary>
	/// Second half of the late-join sync: gives the joiner the master's remaining countdown and
	/// clears any zombie state.
	/// </summary>
	[PunRPC]
	void SetNextGameModeTimerLate(float timer)
	{
		nextGameModeTimer = timer;
		
		PhotonNetwork.player.SetScore(0);
		
		infectionMode.ResetZombie(true);
		
		repairTires = true;
	}
	
	/// <summary>
	/// A positive value corrects the local round timer. Zero or below, which the master sends as -1
	/// during results, puts this client in a waiting state until the next round.
	/// </summary>
	[PunRPC]
	void SyncModeTimer(float timer)
	{
		if(timer > 0)
			gameMode.modeTimer = timer;
		else
		{
			gameMode.ModeActive = false;
			MainUIControler.Instance.SendUIMessage("Waiting for next round", 20f);
		}
	}
	
	void OnApplicaitonPause(bool isPaused)
	{
		PhotonNetwork.Disconnect();
	}

	/// <summary>
	/// The suicide text (ID -1) is checked last, so it wins over the other two; a null name shows
	/// nothing.
	/// </summary>
	public void UpdateZombies(string taggedName = null, int taggedPlayerID = 0)
	{
		if (taggedName != null)
		{
			string message = taggedName + "\nwas tagged!";
			
			if (taggedPlayerID == PhotonNetwork.player.ID)
			{
				message = "You were tagged!";
			}
			
			if (taggedPlayerID == -1)
			{
				message = taggedName + "\ntagged for suicide!";
			}
			
			MainUIControler.Instance.SendUIMessage(message, 3f);
		}
		
	}
	
	[PunRPC]
	public void RaceFinished(PhotonPlayer winner)
	{
		raceMode.OtherPlayerFinished(winner);
	}
	
	/// <summary>
	/// True only while a round timer is running with at least two players and no results screen.
	/// </summary>
	public bool GameInProgress()
	{
		if (gameMode.modeTimer > 0 && PhotonNetwork.playerList.Length > 1 && !resultsScreen) return true;
		
		return false;
	}
	
	public void PlayerSuicide()
	{
		gameMode.PlayerSuicide(ControlScript.Instance.newVehicle);
	}
		
	/// <summary>
	/// Delays the reset by 0.1 seconds through Invoke, which finds ResetVAls by name, so renaming
	/// that method breaks this call.
	/// </summary>
	public void LeftGame()
	{
		Invoke ("ResetVAls", 0.1f);
	}
	
	void ResetVAls()
	{
		resultsScreen = false;
		hostTimeout = 25;
		
		gameMode.ModeActive = false;
	}
}
