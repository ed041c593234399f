using UnityEngine;

// The bonus drop plane. It flies along x over the drop zone at its flight height; the master's
// plane picks the zone, tells the others, drops the crate over it and is removed at the end.
public class CargoPlane : MonoBehaviour {
	public float speed = 40;
	public float flightDistance = 300;

	Vector3 dropZone;
	bool dropped;

	void Start() {
		if (!PhotonNetwork.isMasterClient)
			return;
		MapController map = RandomMatchmaker.Instance.gameMap;
		Vector3 zone = map.RandomCoinPos();
		PhotonInit(zone, map.CargoYPosition);
		RandomMatchmaker.Instance.SetSpawnPlane(zone, map.CargoYPosition);
	}

	public void PhotonInit(Vector3 newDropZone, float flightY) {
		dropZone = new Vector3(newDropZone.x, flightY, newDropZone.z);
		transform.position = dropZone - Vector3.right * flightDistance;
		transform.rotation = Quaternion.LookRotation(Vector3.right);
	}

	void Update() {
		transform.position += Vector3.right * speed * Time.deltaTime;
		if (!PhotonNetwork.isMasterClient)
			return;
		if (!dropped && transform.position.x >= dropZone.x) {
			dropped = true;
			RandomMatchmaker.Instance.SpawnBonusCrate(dropZone, Quaternion.identity);
		}
		if (transform.position.x > dropZone.x + flightDistance)
			PhotonNetwork.Destroy(gameObject);
	}
}
