/*
 * Sets up a race map for endurance racing. Setup takes the time limit from the race controller,
 * gives the race object the Endurance type and sets the target arrow colours. Starting the mode
 * lets the vehicle move and points the arrow at the first checkpoint. Each frame the mode keeps
 * the vehicle free to move and rebuilds the cached top scores every four seconds.
 */
using UnityEngine;

public class EnduranceRaceMode : BaseMode {
	public RaceController RaceMap;
	//ScoreScreen refresh rate.
	float scoreUpdate = 4;


	public override void MultiplayerSetup(MapController NewMap, bool MapChanged, PhotonView MainView, bool masterStart = false) {
		if (masterStart) {
			//prevent the timer from being set.
			base.MultiplayerSetup(NewMap, MapChanged, MainView, masterStart);
			return;
		}
		// The map must be a RaceController or this cast throws; TimeLimit is set before the base
		// call so that the base can copy it into modeTimer on a fresh start.
		RaceMap = (RaceController)NewMap;
		TimeLimit = (int)RaceMap._enduranceTimeLimit;
		//Sets up Race object to Endurance mode.
		base.MultiplayerSetup(NewMap, MapChanged, MainView, masterStart);
		RaceMap.MultiplayerSetup(racetype.Endurance, JoinedGame);
		//sets the targetArrowColors
		TargetArrow.Instance.SetColors(Color.yellow, Color.red);
	}

	public override void BeginMode() {
		base.BeginMode();
		if (PhotonNetwork.isMasterClient) {
			// Only the master restarts the full timer; other clients keep the value the base set.
			modeTimer = TimeLimit = (int)RaceMap._enduranceTimeLimit;
		}
		TargetArrow.Instance.ChangeTarget(RaceMap.CheckPoints[0].gameObject);
		//race my vehicle is movable
		ControlScript.Instance.newVehicle.rigidbody.isKinematic = false;
		ControlScript.Instance.newVehicle.rigidbody.constraints = RigidbodyConstraints.None;
	}
	public override void Finished(bool winsync = false) {
		base.Finished(winsync);
		if (RaceMap != null) {
			RaceMap.CheckPointParent.SetActive(false);
		}
		SaveGameHandler.instance.SetScore(Best[1], PhotonNetwork.player.GetScore(), true, true);
	}

	protected override void Update() {
		//Quit race on scene change.
		if (Application.loadedLevel == 1) {
			return;
		}
		// Update stops whenever the active mode is neither endurance nor race battle.
		if (RandomMatchmaker.Instance.gameMode.ThisMode != ModeType.EnduranceRaceMode && RandomMatchmaker.Instance.gameMode.ThisMode != ModeType.RaceBattleMode) {
			return;
		}

		if (ModeActive) {
			//race my vehicle is movable
			ControlScript.Instance.newVehicle.rigidbody.isKinematic = false;
			ControlScript.Instance.newVehicle.rigidbody.constraints = RigidbodyConstraints.None;
			scoreUpdate -= Time.deltaTime;
			if (scoreUpdate < 0) {
				scoreUpdate = 4;
				ScoreCashed = false;
			}
		}
		base.Update();

	}

	public override void PlayerSuicide(GameObject Player) {
		if (CurrentMap != null) {
			// Passing true, unlike the base, asks the map for a race respawn point.
			Transform SpawnPos = CurrentMap.GetRespawn(true);
			Player.rigidbody.MovePosition(SpawnPos.position);
			Player.rigidbody.MoveRotation(SpawnPos.rotation);
		}
		else {
			Player.rigidbody.MovePosition(new Vector3(0, 0, 100));
		}
	}
}
