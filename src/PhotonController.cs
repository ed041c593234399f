using UnityEngine;

// Lives on the matchmaker's PhotonControl object, switched on in a room. It spawns the local car
// whenever a map loads and hands it to the controls and the HUD.
public class PhotonController : MonoBehaviour {
	// Found through the matchmaker, since the object stays off until the first room.
	public static PhotonController Instance {
		get { return RandomMatchmaker.Instance.PhotonControl.GetComponent<PhotonController>(); }
	}

	public GameObject playerCar;
	// An advert covers the game; the pause it causes must not drop the connection.
	public bool ShowingAdvert;
	// The next disconnect is on purpose, so it is not reported as lost.
	public bool shutdown;

	void OnLevelWasLoaded(int level) {
		MapController map = FindObjectOfType<MapController>();
		if (PhotonNetwork.inRoom && map) {
			Transform spawn = map.GetRespawn(false);
			SpawnCar(spawn.position, spawn.rotation);
		}
	}

	// Respawns the car in place as the equipped one.
	public void SwitchVehicle() {
		if (!playerCar)
			return;
		Vector3 position = playerCar.transform.position;
		Quaternion rotation = playerCar.transform.rotation;
		PhotonNetwork.Destroy(playerCar);
		SpawnCar(position, rotation);
	}

	void SpawnCar(Vector3 position, Quaternion rotation) {
		Car car = ControlScript.Instance.carData.GetCarFromID(SaveGameHandler.instance.GetEquippedVehicle());
		playerCar = PhotonNetwork.Instantiate(car.GetPrefabName(), position, rotation, 0);
		playerCar.tag = "PlayerCar";
		ControlScript.Instance.newVehicle = playerCar;
		ControlScript.Instance.StartGame(false);
		MainUIControler.Instance.GiveVehicle(playerCar.GetComponent<VehicleParent>());
	}

	void OnApplicationPause(bool paused) {
		if (paused && !ShowingAdvert) {
			shutdown = true;
			PhotonNetwork.Disconnect();
		}
	}

	void OnDisconnectedFromPhoton() {
		if (!shutdown && ControlScript.Instance.multiPlayer)
			MainUIControler.Instance.OpenError("Disconnected", "The connection to the server was lost.");
		shutdown = false;
	}
}
