using UnityEngine;

// A map with checkpoints. The local car reaching the next checkpoint scores a point (not in a race)
// and the arrow moves on. Endurance and battle laps go round; a race ends at the last checkpoint.
public class RaceController : MapController {
	public float _enduranceTimeLimit = 300;
	public Transform[] CheckPoints;
	public GameObject CheckPointParent;
	// How close the car must come to a checkpoint to pass it.
	public float CheckPointSize = 10;

	racetype raceType;
	int nextCheckPoint;

	// A fresh round puts the car on the start; a late joiner drives on from where it is.
	public void MultiplayerSetup(racetype type, bool joinedGame) {
		raceType = type;
		nextCheckPoint = 0;
		CheckPointParent.SetActive(true);
		if (!joinedGame)
			SinglePlayerSetup(ControlScript.Instance.newVehicle);
	}

	// In a race the car respawns at the last checkpoint it passed.
	public override Transform GetRespawn(bool race) {
		if (race && nextCheckPoint > 0)
			return CheckPoints[nextCheckPoint - 1];
		return base.GetRespawn(race);
	}

	void Update() {
		if (nextCheckPoint == CheckPoints.Length || !CheckPointParent.activeSelf || !RandomMatchmaker.Instance.gameMode.ModeActive)
			return;
		GameObject car = ControlScript.Instance.newVehicle;
		if (!car || Vector3.Distance(car.transform.position, CheckPoints[nextCheckPoint].position) > CheckPointSize)
			return;

		if (raceType != racetype.Race)
			PhotonNetwork.player.AddScore(1);

		nextCheckPoint++;
		if (raceType == racetype.Race && nextCheckPoint == CheckPoints.Length) {
			TargetArrow.Instance.RemoveTarget();
			RandomMatchmaker.Instance.raceMode.PlayerFinished();
			return;
		}
		nextCheckPoint %= CheckPoints.Length;
		TargetArrow.Instance.ChangeTarget(CheckPoints[nextCheckPoint].gameObject);
	}
}
