using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base for all game modes. Subclasses override the virtual hooks and usually call the base method
/// first, so the shared timer, map and score state gets set up before their own.
/// </summary>
public class BaseMode : MonoBehaviour {
	public string ModeName = "Base";
	
	[TextArea(2, 10)]
	public string ModeTip = "How Are you playing the base mode \n whatisthisidontevenknow";

	public float modeTimer = -1;
	public int TimeLimit;
	public ModeType ThisMode = ModeType.FreeRoam;

	//Set this to the name of your score type eg laps, Hits, Gold, x, ect.
	// It's display in the same place as the mode name.
	public string ScoreType = "BASE";

	protected MapController CurrentMap;

	//true when this client joined a round already in progress
	public bool JoinedGame = true;

	protected PhotonView ScenePhotonView;

	//rooms of this mode take maxPlayersDM players.
	public bool DeathMAtchMode = false;

	[TextArea(3, 10)]
	[SerializeField]
	public string ModeDiscription = "THIS IS A MODE. \nYou DO things in it";

	//query this to to check if the mode is active or "in progress."
	public bool ModeActive = false;

	protected int LocalPosition;


	[SerializeField] protected string[] Best;

	public bool ScoreCashed = false;

	// used for outside scripts to grab the local players score as an string.
	protected string ScoreString = string.Empty;


	/// <summary>
	/// With masterStart set, this only stores and sets up the map. It skips the timer, the view,
	/// the score reset and the flag cleanup, and subclasses return straight after calling it with
	/// that flag.
	/// </summary>
	public virtual void MultiplayerSetup(MapController NewMap, bool MapChanged, PhotonView MainView, bool masterStart = false) {

		if (masterStart) {
			CurrentMap = NewMap;
			CurrentMap.MultiplayerSetup(true);
			return;
		}

		CurrentMap = NewMap;

		//This is to prevent needed sync timer ect in the mode objects
		if (!JoinedGame) {
			modeTimer = -1;
		}

		//If timer has not been set, set the timer
		if (modeTimer <= 0 && !JoinedGame) {
			modeTimer = TimeLimit;
		}
		CurrentMap.MultiplayerSetup(true);
		ScenePhotonView = MainView;
		if (JoinedGame) {
			ModeActive = true;
		}
		else {
			ModeActive = false;
		}
		// The local score is set back to zero on every full setup, so the previous round's score
		// never carries over.
		PhotonNetwork.player.SetScore(0);
		// Only the master destroys leftover flags, because PhotonNetwork.Destroy removes them for
		// every client.
		if (PhotonNetwork.isMasterClient) {
			//Cleanup from Last game.
			FlagScript[] flags = FindObjectsOfType<FlagScript>();
			foreach (FlagScript flag in flags) {
				PhotonNetwork.Destroy(flag.gameObject);
			}
		}
	}



	//Called on all players when the Master player presses the button.
	public virtual void BeginMode() {
		// Without a spawned vehicle the mode stays inactive and the UI is not started.
		if (ControlScript.Instance.newVehicle == null) {
			return;
		}
		ModeActive = true;
		ScoreCashed = false;
		MainUIControler.Instance.StartMultiModeUI();
		ControlScript.Instance.isStunt = false;
		//If timer has not been set, set the timer
		if (modeTimer <= 0 && !JoinedGame) {
			modeTimer = TimeLimit;
		}
		AchievementTriggerManager.Instance.CurrentMode = ThisMode;

		// Falls back to the matchmaker's map when setup never assigned one.
		if (CurrentMap == null) {
			CurrentMap = RandomMatchmaker.Instance.gameMap;
		}
	}

	public virtual void PlayerTextUpdate(UILabel playertext) {
		playertext.text = "Error Base Update used";
	}

	public virtual void PlayerSuicide(GameObject Player) {
		Debug.Log("Suicide: " + CurrentMap);
		if (CurrentMap != null) {
			Transform SpawnPos = CurrentMap.GetRespawn(false);
			Player.rigidbody.MovePosition(SpawnPos.position);
			Player.rigidbody.MoveRotation(SpawnPos.rotation);
		}
		else {
			Player.rigidbody.MovePosition(new Vector3(0, 0, 10));
		}

	}


	//called when the game is over, but before the player leaves
	public virtual void Finished(bool winsync = false) {
		modeTimer = -1;
		ModeActive = false;
		ScoreCashed = false;
	}


	public virtual void Connected() {
		ScoreCashed = false;
	}


	public virtual void PlayerDisconnected() {
		ScoreCashed = false;
	}

	protected virtual void Start() {
		
	}
	/// <summary>
	/// Every client counts down on its own. Only the master ends the game, through an RPC to all;
	/// the others keep refreshing the UI until that arrives.
	/// </summary>
	protected virtual void Update() {
		if (!ModeActive) {
			return;
		}
		if (modeTimer > 0 && ModeActive) {
			modeTimer -= Time.deltaTime;
			// Clearing BonusDrop makes the master spawn the cargo plane only once each time the
			// flag is set, as soon as less than 100 seconds remain.
			if (PhotonNetwork.isMasterClient && modeTimer < 100 && RandomMatchmaker.Instance.BonusDrop) {
				RandomMatchmaker.Instance.BonusDrop = false;
				RandomMatchmaker.Instance.BonusPlane = PhotonNetwork.Instantiate("CargoPlane", new Vector3(-200, 0), new Quaternion(), 0);
			}
		}
		if (modeTimer <= 0 && PhotonNetwork.isMasterClient && ModeActive) {
			EndGame();
		}
		else {
			MainUIControler.Instance.UpdateMultiModeUI(this, modeTimer);
		}

	}

	protected virtual void EndGame() {
		ScenePhotonView.RPC("EndCurrentGame", PhotonTargets.All, false);
	}
	/// <summary>
	/// Example: 125.7 seconds floors to 125, which is 2 minutes and 5 seconds, shown as "Time Left:
	/// 2:05".
	/// </summary>
	public virtual string GetTime() {
		if (modeTimer > 0) {
			int BufferSeconds = Mathf.FloorToInt(modeTimer);
			float Minutes = Mathf.FloorToInt(BufferSeconds / 60);
			float Seconds = Mathf.FloorToInt(BufferSeconds - Minutes * 60);
			string niceTime = string.Format("{0:0}:{1:00}", Minutes, Seconds);
			return "Time Left: " + niceTime;
		}
		else {
			return "0:00";
		}
	}

	public virtual string GetScorelist() {
		string Scorelist = string.Empty;
		if (ModeActive) {
			Scorelist = ModeName + "- Players:";
			for (int i = 0; i < PhotonNetwork.playerList.Length; i++) {
				if (PhotonNetwork.playerList[i].name == string.Empty) {
					Scorelist += "\n" + PhotonNetwork.playerList[i].GetScore() + " - Guest" + i.ToString() + " [Lv" + PhotonNetwork.playerList[i].customProperties["playerLevel"] + "]";
				}
				else {
					Scorelist += "\n" + PhotonNetwork.playerList[i].GetScore() + " - " + PhotonNetwork.playerList[i].name + " [Lv" + PhotonNetwork.playerList[i].customProperties["playerLevel"] + "]";
				}
			}
		}
		else {
			Scorelist = "Players:";
			for (int i = 0; i < PhotonNetwork.playerList.Length; i++) {
				if (PhotonNetwork.playerList[i].name == string.Empty) {
					Scorelist += "\nGuest" + i.ToString() + " [Lv" + PhotonNetwork.playerList[i].customProperties["playerLevel"] + "]";
				}
				else {
					Scorelist += "\n" + PhotonNetwork.playerList[i].name + " [Lv" + PhotonNetwork.playerList[i].customProperties["playerLevel"] + "]";
				}

			}


		}
		return Scorelist;
	}

	/// <summary>
	/// While ScoreCashed is true the last string is returned as is. Building the string sets the flag, and
	/// a property change, a new coin wave or a results screen clears it.
	/// </summary>
	public virtual string GetTopScores() {
		if (ModeActive) {
			if (ScoreCashed) {
				return ScoreString;
			}
			string topThree = string.Empty;
			int PlayerCount = PhotonNetwork.playerList.Length;
			PhotonPlayer[] PlayerSortedList = SortPlayers();
			// With exactly one player nothing is listed and the string stays empty.
			if (PlayerCount != 1) {
				topThree += PlayerSortedList[0].GetScore() + " - " + PlayerSortedList[0].name;
				topThree += "\n" + PlayerSortedList[1].GetScore() + " - " + PlayerSortedList[1].name;
			}
			if (PlayerCount > 2) {
				topThree += "\n" + PlayerSortedList[2].GetScore() + " - " + PlayerSortedList[2].name;
			}

			ScoreString = topThree;
			ScoreCashed = true;
			return topThree;
		}
		else {
			string topThree = string.Empty;
			int PlayerCount = PhotonNetwork.playerList.Length;
			PhotonPlayer[] PlayerSortedList = PhotonNetwork.playerList;
			if (PlayerCount != 1) {
				topThree += PlayerSortedList[0].GetScore() + " - " + PlayerSortedList[0].name;
				topThree += "\n" + PlayerSortedList[1].GetScore() + " - " + PlayerSortedList[1].name;
			}
			if (PlayerCount > 2) {
				topThree += "\n" + PlayerSortedList[2].GetScore() + " - " + PlayerSortedList[2].name;
			}

			ScoreString = topThree;
			return topThree;
		}
	}
	
	public virtual string GetPlayerScore() {
		return PhotonNetwork.player.GetScore() + " : " + ScoreType;
	}

	public virtual void ShowResults() {
		//Force Score refresh.
		ScoreCashed = false;
		ResultsManager.Instance.NewResultsScreen(this, false, false, false, 0, SortPlayers());
	}

	public virtual string GetGameTip() {
		return ModeTip;
	}

	/// <summary>
	/// Best[0] is the save key for wins and Best[1] the key for the best score, so Best needs at
	/// least two entries.
	/// </summary>
	public virtual string GetStats() {
		return ModeName + " Wins: " + SaveGameHandler.instance.GetScore(Best[0]) +
			"\n" + ModeName +"Best: " +SaveGameHandler.instance.GetScore(Best[1]);
	}
	

	public virtual void IncreaseWins() {
		SaveGameHandler.instance.IncrementScore(Best[0], 1,true,true);
	}

	
	/// <summary>
	/// Scores are stored as player properties, so any property change makes the cached top scores
	/// stale.
	/// </summary>
	protected virtual void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) {
		ScoreCashed = false;

	}

	public virtual void OpenScore(UILabel ScoreMenuPosLable, UILabel ScoreMenuPLayersLable, UILabel ScoreMenuSocreLable) {
		PhotonPlayer[] players = SortPlayers();
		string Positions = string.Empty;
		string Scores = string.Empty;
		string PlayerNames = string.Empty;
		int PlayerCount = players.Length;
		// At most eight rows are shown, even with more players.
		if (PlayerCount > 8) {
			PlayerCount = 8;
		}
		for (int i = 0; i < PlayerCount; i++) {
			if (players[i].isLocal) {
				// The local player's row is wrapped in an NGUI colour tag so it stands out.
				Positions += "[8CF667]" + (i + 1) + "[-]\n\n";
				PlayerNames += "[8CF667]" + players[i].name + "[-]\n\n";
				Scores += "[8CF667]" + players[i].GetScore() + "[-]\n\n";
			}
			else {
				Positions += (i + 1) + "\n\n";
				PlayerNames += players[i].name + "\n\n";
				Scores += players[i].GetScore() + "\n\n";
			}
		}
		ScoreMenuPosLable.text = Positions;
		ScoreMenuPLayersLable.text = PlayerNames;
		ScoreMenuSocreLable.text = Scores;
	}

	
	/// <summary>
	/// Insertion sort into descending score order that returns the players by rank. It relies on at
	/// least one player being in the list, since it reads players[0]. It also stores the local rank
	/// (1-based) in LocalPosition.
	/// </summary>
	protected virtual PhotonPlayer[] SortPlayers() {
		int PlayerCount = PhotonNetwork.playerList.Length;
		PhotonPlayer[] players = PhotonNetwork.playerList;
		List<int> StoredScores = new List<int>();
		List<int> StoredPositions = new List<int>();
		StoredScores.Add(players[0].GetScore());
		StoredPositions.Add(0);
		int inScore = 0;
		int BufferCount = 0;
		for (int i = 1; i < PlayerCount; i++) {
			BufferCount = StoredScores.Count;
			inScore = players[i].GetScore();
			for (int k = 0; k < BufferCount; k++) {
				if (inScore > StoredScores[k]) {
					StoredScores.Insert(k, inScore);
					StoredPositions.Insert(k, i);
					break;
				}
				else if (inScore == StoredScores[k]) {
					// When scores tie, the local player is placed ahead of the others with the
					// same score.
					if (players[i].isLocal) {
						StoredScores.Insert(k, inScore);
						StoredPositions.Insert(k, i);
						break;
					}
					else {
						StoredScores.Insert(k, inScore);
						StoredPositions.Insert(k + 1, i);
						break;
					}
				}
				else if (k + 1 == StoredScores.Count) {
					StoredScores.Add(inScore);
					StoredPositions.Add(i);
				}
			}
		}
		//Inserting data to array
		PhotonPlayer[] SortedList = new PhotonPlayer[PlayerCount];
		for (int k = 0; k < PlayerCount; k++) {
			if (players[StoredPositions[k]].isLocal) {
				LocalPosition = k + 1;
			}
			SortedList[k] = players[StoredPositions[k]];
		}

		return SortedList;
	}

	protected virtual void OnLevelWasLoaded(int level) {
		// Loading scene 1 marks the player as joined again.
		if (level == 1) {
			JoinedGame = true;
		}
	}

	public virtual string GetLocalPosition() {
		return LocalPosition.ToString();
	}
}
