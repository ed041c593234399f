using UnityEngine;

/// <summary>
/// Flag-carrying mode. The master owns the single networked flag.
/// </summary>
public class FlagMode : BaseMode {
	public FlagScript flagObject;
	public override void MultiplayerSetup(MapController NewMap, bool MapChanged, PhotonView MainView, bool masterStart = false) {
		base.MultiplayerSetup(NewMap, MapChanged, MainView, masterStart);
		if (masterStart) {
			return;
		}
		//If timer has not been set, set the timer
		if (modeTimer <= 0 && !JoinedGame) {
			modeTimer = TimeLimit;
		}
		if (PhotonNetwork.isMasterClient) {
			ScenePhotonView.RPC("SyncModeTimer", PhotonTargets.All, modeTimer);
		}
		AchievementTriggerManager.Instance.CurrentMode = ModeType.FlagMode;
		TargetArrow.Instance.SetColors(Color.yellow, Color.red);
	}


	protected override void Update() {
		if (!ModeActive) {
			return;
		}
		base.Update();

		if (PhotonNetwork.isMasterClient) {
			//check if the flag has been spawned.
			if (flagObject == null && modeTimer > 0) {
				flagObject = PhotonNetwork.InstantiateSceneObject("PhotonFlag", new Vector3(0f, -50f), Quaternion.Euler(0, 0, 0), 0, null).GetComponent<FlagScript>();
				flagObject.Setup(CurrentMap);
			}
		}
		else {
			//Attempt to get any late joiners the flag 
			if (flagObject == null) {
				// Clients that joined late find the flag already in the scene.
				flagObject = FindObjectOfType<FlagScript>();
			}
		}
	}

	public override void Finished(bool winsync = false) {
		//Remove the Flag so there is no possible double flag moments.
		base.Finished(winsync);
		if (PhotonNetwork.isMasterClient) {
			Debug.Log("Flag Mode Ended");
			if (flagObject != null) {
				PhotonNetwork.Destroy(flagObject.gameObject);
			}
			else {
			}
		}
		SaveGameHandler.instance.SetScore(Best[1], PhotonNetwork.player.GetScore(), true, true);
	}
}
