/*
 * Runs an infection round in which one randomly chosen host zombie tags survivors until none
 * remain or the timer runs out. Each player's role is the networked "state" custom property,
 * written through CustomPropertiesHelper. OnPhotonPlayerPropertiesChanged reacts to each change by
 * toggling zombie effects on cars, counting survivors and ending the round early when that count
 * reaches zero. MultiplayerSetup assigns the local starting role, BeginMode has the master client
 * pick the host zombie, and Update periodically points the target arrow at the nearest opponent.
 * At the end, ShowResults reports the outcome and RemoveZombieEffects clears the local flags and
 * the car effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InfectionMode : BaseMode 
{
	/// <summary>
	/// True on the client whose player was picked as host zombie, set either by GetZombie on the
	/// master or by a zombieID property naming this player.
	/// </summary>
	bool hostZombie;
	/// <summary>
	/// Set when the local player becomes a zombie without being the host: on joining a running
	/// round, or by suicide.
	/// </summary>
	public bool taggedZombie;	
	public bool updateZombies;
	public float updateZombiesTimer;
	/// <summary>
	/// Outcome flag sent to every client by EndGame and handed to the results screen; it becomes
	/// true when no survivors remain.
	/// </summary>
	bool zombiesWin;
	public float tagLabelTimer;
	/// <summary>
	/// Countdown to the next nearest-opponent search in Update; reset to 2 seconds, or to 10 when
	/// no target is found.
	/// </summary>
	float nearestPlayerUpdateTimer;
	int playersTaggedByUs;
	public string HostZombieText = "Tip: You are the zombie!\nTag everyone else within the time limit to win.";

	[SerializeField]
	public List<CollisionData> colData = new List<CollisionData>();

	int nextZombieHost =1;
	
	public override void MultiplayerSetup(MapController NewMap, bool MapChanged, PhotonView MainView, bool masterStart = false)
	{
		// On the master-start path nothing runs after the base setup, so the local role and
		// collision data stay as they were.
		base.MultiplayerSetup(NewMap, MapChanged, MainView, masterStart);	
		if (masterStart)
			return;
		// A player joining a round already in progress enters as an ordinary zombie, and every
		// other player starts as a survivor.
		if (JoinedGame)
		{
			taggedZombie = true;
			CustomPropertiesHelper.instance.state = PlayerState.Zombie;
		}
		else
		{
			taggedZombie = false;
			CustomPropertiesHelper.instance.state = PlayerState.Survivor;
		}
		
		colData.Clear();
		playersTaggedByUs = 0;
			
		// Only a client that did not join mid-round fills in the map's time limit, and only when
		// no timer is already running.
		if (modeTimer <= 0 && !JoinedGame)
			modeTimer = NewMap.infectionModeTimeLimit;
		AchievementTriggerManager.Instance.CurrentMode = ModeType.InfectionMode;
		
		TargetArrow.Instance.SetColors(Color.white, Color.red);
		PhotonNetwork.player.SetScore(0);
	}
	
	void GetZombie()
	{
		if (PhotonNetwork.player.isMasterClient)
		{
			int nextID = 0;
			// Only the last of the five draws is used; integer Random.Range excludes the upper
			// bound, so nextID is always a valid playerList index.
			for (int i=0; i<5; i++)
				nextID = Random.Range(0, PhotonNetwork.playerList.Length);
			
			Debug.Log("<b>NUMBER OF PEOPLE IN PLAYER LIST </b>:" + PhotonNetwork.playerList.Length);
			// The master sets its own host state here when it picks itself; other clients learn of
			// their selection when a zombieID property arrives.
			CustomPropertiesHelper.instance.NextZombieID = PhotonNetwork.playerList[nextID].ID;
			if (CustomPropertiesHelper.instance.NextZombieID == PhotonNetwork.player.ID)
			{
				CustomPropertiesHelper.instance.state = PlayerState.HostZombie;
				hostZombie=true;
			}
		}
	}
	
	/// <summary>
	/// Pairs hit reports for the same view ID. A second report within 1.5 seconds of a stored one
	/// is an accepted hit and consumes the stored entry. Older entries for that ID are dropped, and
	/// i is stepped back so the shifted element is not skipped. The new report is then stored and
	/// false is returned. Example: stored at 10.0, a call at 11.2 differs by 1.2 and returns true;
	/// a call at 12.0 drops the entry and stores 12.0. Any exception yields false.
	/// </summary>
	public bool CheckCollisionList(int ID, double hitTime)
	{
		try{
			for (int i = 0; i < colData.Count; i++)
			{
				if (colData[i].viewID == ID)
				{
					Debug.Log( "T1: "+hitTime+ "\t" + "T2: " + colData[i].time + "\t" + "Time difference: " + (hitTime - colData[i].time) + " seconds.");
					if (hitTime-colData[i].time<1.5)
					{
						Debug.Log("Hit detected and accpeted.  Removing collision data.");
						colData.Remove(colData[i]);
						return true;
					}
					else
					{
						Debug.Log("Removing missed hit data.");
						colData.Remove(colData[i]);
						i--;
					}
				}
			}
			Debug.Log("Adding new collision data to list");
			colData.Add(new CollisionData(ID,hitTime));
			return false;
		}
		catch (System.Exception e){return false;}
	}
	
	public override void BeginMode()
	{
		base.BeginMode();
		// Only the master sets both the timer and TimeLimit; other clients keep the values they
		// already hold.
		if (PhotonNetwork.isMasterClient)
		{
			modeTimer = TimeLimit = CurrentMap.infectionModeTimeLimit;
		}
		
		// GetZombie does nothing on non-master clients.
		GetZombie();
		
		// The first nearest-opponent search runs two seconds after the round begins.
		nearestPlayerUpdateTimer = 2;
		PhotonNetwork.player.SetScore(0);
	}
	
	public override void Connected()
	{
		base.Connected();
	}
	
	public override void PlayerSuicide(GameObject Player)
	{
		Debug.Log("Taged Zombie "+ taggedZombie + " Host:" +hostZombie);
		// A survivor who suicides becomes a SuicideZombie. Hosts and already-tagged zombies keep
		// their state, and the base handling runs in every case.
		if (!taggedZombie && !hostZombie)
		{
		AchievementTriggerManager.Instance.HitTrigger("Not Gone According To Plan");
		CustomPropertiesHelper.instance.state = PlayerState.SuicideZombie;
		taggedZombie=true;
		}
		base.PlayerSuicide(Player);
	}
	
	public void ResetZombie(bool duringCountdown = false)
	{
		// Clears the local role flags only; unlike RemoveZombieEffects, it leaves car effects and
		// the tag counter as they are.
		taggedZombie = false;
		hostZombie = false;
		zombiesWin = false;
		CustomPropertiesHelper.instance.playerLevel = SaveGameHandler.instance.GetPlayerLevel();
	}
	
	protected override void Update ()
	{
		// Nothing runs while the mode is inactive, the base update included.
		if (!ModeActive)
			return;
		
		
		base.Update ();
		if (nearestPlayerUpdateTimer >= 0)
			nearestPlayerUpdateTimer -= Time.deltaTime;
		else
		{
			nearestPlayerUpdateTimer = 2;
			// Any state whose name contains Zombie, such as HostZombie or SuicideZombie, makes the
			// local player hunt survivors; a survivor looks for zombies instead.
			if (CustomPropertiesHelper.instance.state.ToString().Contains("Zombie"))
				SearchForNearestPlayer(true);
			else 
				SearchForNearestPlayer(false);
		}	
	}
	
	protected override void EndGame()
	{
		// Sends the round result to all clients, this one included, through the EndCurrentGame
		// RPC.
		ScenePhotonView.RPC("EndCurrentGame", PhotonTargets.All, zombiesWin);
	}
	
	void SearchForNearestPlayer(bool isZombie)
	{
		GameObject nearestPlayer = null;
		// Distances are measured from the local car; if that car is missing, the first matching
		// enemy stays the target.
		GameObject player = GameObject.FindGameObjectWithTag("PlayerCar");
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemyCar");
		foreach (GameObject target in enemies)
		{
			if (target != null)
			{
				var pv = target.GetComponent<PhotonView>();
				if (pv != null)
				{
					// Zombies target survivor cars, and survivors target any car whose state name
					// contains "Zombie".
					if (((byte)pv.owner.customProperties["state"] == (byte)PlayerState.Survivor && isZombie) || ((PlayerState)(byte)pv.owner.customProperties["state"]).ToString().Contains("Zombie") && !isZombie)
					{
						if (nearestPlayer == null)
							nearestPlayer = target;
						else
						{
							if (player != null && Vector3.Distance(player.transform.position, target.transform.position) < Vector3.Distance(player.transform.position, nearestPlayer.transform.position))
								nearestPlayer = target;
						}
					}	
				}
			}
		}
		if (TargetArrow.Instance != null)
		{
			if (nearestPlayer != null)
				TargetArrow.Instance.ChangeTarget(nearestPlayer, Color.red);
			else 
				{
					TargetArrow.Instance.RemoveTarget();
					// With no opponent of the wanted kind, the next search waits 10 seconds
					// instead of 2.
					nearestPlayerUpdateTimer = 10;
				}
		}
	}
	
	protected override void OnPhotonPlayerPropertiesChanged (object[] playerAndUpdatedProps)
	{
		if (ModeActive)
		{
			int survivorCount = 0;
			// Photon passes the changed player at index 0 and the hashtable of changed properties
			// at index 1.
			PhotonPlayer player = playerAndUpdatedProps[0] as PhotonPlayer;
            ExitGames.Client.Photon.Hashtable props = playerAndUpdatedProps[1] as ExitGames.Client.Photon.Hashtable;
			
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemyCar");
			// The local car is appended so effects and survivor counting cover every car, ours
			// included; while it is absent the slot stays null and is skipped.
			System.Array.Resize(ref enemies, enemies.Length+1);
			enemies[enemies.Length-1] = GameObject.FindGameObjectWithTag("PlayerCar");
			
			//Retag a player as a zombie
			if (props.ContainsKey("zombieID"))
			{
				Debug.Log("Actually, this happens to me, too!");
				int id = (int)props["zombieID"];
				// The master already set its own host state in GetZombie, so only other clients
				// act on a zombieID that names them.
				if (PhotonNetwork.player.ID == id && !PhotonNetwork.player.isMasterClient)
				{
					nextZombieHost = id;
					CustomPropertiesHelper.instance.state = PlayerState.HostZombie;
					hostZombie = true;
				}
			}
			
			if (props.ContainsKey("state"))
			{
				foreach (GameObject target in enemies)
				{
					PhotonView pv = target != null ? target.GetPhotonView() : null;
					if (pv != null)
					{
						// Zombie cars get the effect and a VehicleInfectionScript, which is added
						// only once; every other car with a view counts as a survivor.
						if (((PlayerState)((byte)pv.owner.customProperties["state"])).ToString().Contains("Zombie"))
						{
							target.transform.Find("ZombieEffect").gameObject.SetActive(true);
							if (target.GetComponent<VehicleInfectionScript>() == null)
								target.AddComponent<VehicleInfectionScript>();
						}
						else
						{
							survivorCount ++;
							target.transform.Find("ZombieEffect").gameObject.SetActive(false);
						}
					}
				}
				
				// The matchmaker announces a suicide zombie, or a tagged zombie with its player's ID.
				if ((byte)props["state"] == (byte)PlayerState.SuicideZombie)
				{
					RandomMatchmaker.Instance.UpdateZombies(player.name, -1);
				}
				else if ((byte)props["state"] == (byte)PlayerState.Zombie)
				{
					RandomMatchmaker.Instance.UpdateZombies(player.name, player.ID);
				}
				
				// When no survivor car is left, the round ends at once as a zombie win by forcing
				// the timer below zero.
				if (survivorCount == 0)
				{
					zombiesWin = true;
					modeTimer = -1;
				}
				// LocalPosition holds the size of the opposing side. A survivor sees player count
				// minus survivors, so 6 players with 4 survivors shows 2 zombies; a zombie sees
				// the survivor count.
				if ((byte)PhotonNetwork.player.customProperties["state"] == (byte)PlayerState.Survivor)
				{
					LocalPosition = PhotonNetwork.playerList.Length - survivorCount;
				}
				else
				{
					LocalPosition = survivorCount;
				}
			}
			// Any property change clears the cached top-scores text so that GetTopScores rebuilds
			// it.
			ScoreCashed = false;
		}
	}
	
	public override void Finished (bool winsync = false)
    {   
        base.Finished(winsync);
		// The synced result replaces the local flag, so every client shows the same outcome.
		zombiesWin = winsync;
		TargetArrow.Instance.RemoveTarget();
	}
	
	public override string GetGameTip()
	{
		return base.GetGameTip();
	}
	
	/// <summary>
	/// Restores the local flags and counters and switches off the ZombieEffect child on enemy cars
	/// and on the local car. ShowResults calls it after the results screen has read the flags.
	/// </summary>
	public void RemoveZombieEffects()
	{
		CustomPropertiesHelper.instance.playerLevel = SaveGameHandler.instance.GetPlayerLevel();
		playersTaggedByUs = 0;
		taggedZombie = false;
		hostZombie = false;
		zombiesWin = false;
		tagLabelTimer = 0;
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemyCar");
		foreach (GameObject enemy in enemies)
		{
			// Enemy cars are checked for both null and a missing ZombieEffect child; the local car
			// is checked for null only.
			if (enemy != null)
			if (enemy.transform.Find("ZombieEffect") != null)
				enemy.transform.Find("ZombieEffect").gameObject.SetActive(false);
		}
		GameObject player = GameObject.FindGameObjectWithTag("PlayerCar");
		if (player != null)
			player.transform.Find("ZombieEffect").gameObject.SetActive(false);
	}
	
	public override string GetScorelist()
	{
		if (ModeActive){
			string scorelist = "Status - Players:";
			for (int i =0;i< PhotonNetwork.playerList.Length;i++)
			{
				// A player with an empty name is listed as Guest followed by their index in
				// playerList.
				if (PhotonNetwork.playerList[i].name == string.Empty)
					scorelist += "\n" + ((PlayerState)((byte)PhotonNetwork.playerList[i].customProperties["state"])).ToString() + " - Guest" + i.ToString() + " [Lv" + PhotonNetwork.playerList[i].customProperties["playerLevel"] + "]";
				else
					scorelist += "\n" + ((PlayerState)((byte)PhotonNetwork.playerList[i].customProperties["state"])).ToString() + " - " + PhotonNetwork.playerList[i].name + " [Lv" + PhotonNetwork.playerList[i].customProperties["playerLevel"] + "]";
			}
			return scorelist;
			}
		return base.GetScorelist();
	}
	
	public override void PlayerDisconnected()
	{
		base.PlayerDisconnected();
		
		int survivorCount = 0;
		int zombieCount = 0;
		for (int i =0;i< PhotonNetwork.playerList.Length;i++)
		{
			// Any state other than Survivor counts as a zombie, HostZombie and SuicideZombie
			// included.
			if ((byte)PhotonNetwork.playerList[i].customProperties["state"] == (byte)PlayerState.Survivor)
				survivorCount ++;
			else
				zombieCount ++;
		}
		// After a leave, if no zombies remain, the round ends with zombiesWin false; if no
		// survivors remain, it ends with zombiesWin true.
		if (zombieCount == 0)
		{
			zombiesWin = false;
			modeTimer = -1;
		}
		else if (survivorCount == 0)
		{
			zombiesWin = true;
			modeTimer = -1;
		}
	}
	
	public override void ShowResults ()
	{
		// Clearing the cache forces fresh top scores for the results screen.
		ScoreCashed = false;
		ResultsManager.Instance.NewResultsScreen(this, zombiesWin, hostZombie, taggedZombie, PhotonNetwork.player.GetScore(), SortPlayers());
		RemoveZombieEffects();
	}
	
	/// <summary>
	/// Orders players with the local player's side second. A local survivor sees all zombies and
	/// then the survivors; otherwise survivors come first. LocalPosition becomes the size of the
	/// first group, so 3 zombies and 2 survivors with a local survivor gives 3.
	/// </summary>
	protected override PhotonPlayer[] SortPlayers()
	{
		List<PhotonPlayer> zombies = new List<PhotonPlayer>();
		List<PhotonPlayer> survivors = new List<PhotonPlayer>();
		bool localIsSurvivor = false;
		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			if ((byte)player.customProperties["state"] == (byte)PlayerState.Survivor)
			{
				// Within the survivors, the local player goes first; a host zombie is placed at the
				// front of the zombies.
				if (player.isLocal)
				{
					localIsSurvivor = true;
					survivors.Insert(0, player);
				}
				else
					survivors.Add(player);
			}
			else if ((byte)player.customProperties["state"] == (byte)PlayerState.HostZombie)
			{
				zombies.Insert(0, player);
			}
			else
				zombies.Add(player);
		}
		
		if (localIsSurvivor)
		{
			LocalPosition = zombies.Count;
			zombies.AddRange(survivors);
			return zombies.ToArray();
		}
		else
		{	
			LocalPosition = survivors.Count;
			survivors.AddRange(zombies);
			return survivors.ToArray();
		}
		
	}
	
	public override void OpenScore(UILabel ScoreMenuPosLable, UILabel ScoreMenuPLayersLable, UILabel ScoreMenuSocreLable)
	{
		PhotonPlayer[] SortedPlayers = SortPlayers();
		string pos = string.Empty;
		string player = string.Empty;
		string score = string.Empty;
		
		// At most eight rows are shown, each followed by a blank line, and the local player's row
		// is wrapped in an NGUI color tag.
		int arraylength = SortedPlayers.Length;
		if (arraylength > 8)
			arraylength = 8;
		
		for (int i =0;i < arraylength; i++)
		{
			if (SortedPlayers[i].isLocal)
			{
				pos += "[8CF667]" + (i+1) + "[-]\n\n";
				player += "[8CF667]" + SortedPlayers[i].name + "[-]\n\n";
				// Survivors show only a label, while host zombies and other zombies show their
				// score.
				if ((byte)SortedPlayers[i].customProperties["state"] == (byte)PlayerState.Survivor)
					score += "[8CF667]Survivor[-]\n\n";
				else if ((byte)SortedPlayers[i].customProperties["state"] == (byte)PlayerState.HostZombie)
					score += "[8CF667]HostZ:" + SortedPlayers[i].GetScore() + "[-]\n\n";
				else
					score += "[8CF667]Zombie:" + SortedPlayers[i].GetScore() + "[-]\n\n";
			}
			else
			{
				pos += (i+1) + "\n\n";
				player += SortedPlayers[i].name + "\n\n";
				if ((byte)SortedPlayers[i].customProperties["state"] == (byte)PlayerState.Survivor)
					score += "Survivor\n\n";
				else if ((byte)SortedPlayers[i].customProperties["state"] == (byte)PlayerState.HostZombie)
					score += "HostZ:" + SortedPlayers[i].GetScore() + "\n\n";
				else
					score += "Zombie:" + SortedPlayers[i].GetScore() + "\n\n";
			}
		}
		
		ScoreMenuPosLable.text = pos;
		ScoreMenuPLayersLable.text = player;
		ScoreMenuSocreLable.text = score;
	}
	
	public override string GetTopScores()
	{
		if (ModeActive){
			// The cached string is reused until property changes or ShowResults clear ScoreCashed.
			if (ScoreCashed)
				return ScoreString;
			string topScore = string.Empty;
			int arraylength = PhotonNetwork.playerList.Length;
			PhotonPlayer[] SortedPlayers = SortPlayers();
			// A lone player gets an empty string; two players give two lines, and three or more
			// give three.
			if (arraylength != 1)
			{
				topScore += SortedPlayers[0].name + "-" + (PlayerState)(byte)SortedPlayers[0].customProperties["state"];
				topScore += "\n" + SortedPlayers[1].name + "-" + (PlayerState)(byte)SortedPlayers[1].customProperties["state"];
			}
			if (arraylength > 2)
			{
				topScore += "\n" + SortedPlayers[2].name + "-" + (PlayerState)(byte)SortedPlayers[2].customProperties["state"];
			}
			ScoreString = topScore;
			return topScore;
		}
		else
			return base.GetTopScores();
		
	}
	
	public override string GetStats()
	{
		// Best holds save keys: index 1 is shown as survivor wins, index 0 as zombie wins and
		// index 2 as zombie tags.
		return "Survivor Wins: " + SaveGameHandler.instance.GetScore(Best[1]) + "\n Zombie Wins: " + SaveGameHandler.instance.GetScore(Best[0])
			+ "\n Zombie Tags: " + SaveGameHandler.instance.GetScore(Best[2]);
	}
	
	public override string GetLocalPosition()
	{
		// Pairs with LocalPosition as set in OnPhotonPlayerPropertiesChanged, which counts the
		// opposing side.
		if ((byte)PhotonNetwork.player.customProperties["state"] == (byte)PlayerState.Survivor)
			return "Zombies: " + LocalPosition;
		else
			return "Survivors: " + LocalPosition;
	}
	
	public override string GetPlayerScore()
	{
		if ((byte)PhotonNetwork.player.customProperties["state"] == (byte)PlayerState.Survivor)
			return "Survivor";
		else
			return "Zombie";
	}
}
