using UnityEngine;

// The map scene's setup: spawn points, coin area, king zones and the objects only used online.
public class MapController : MonoBehaviour {
	public MapSelection thisMap;
	public int spawningCoins = 18;
	public int infectionModeTimeLimit = 180;
	public float CargoYPosition = 60;

	public Transform[] spawnPoints;
	public Transform[] kingZones;
	// Coins and the flag land at random inside this box.
	public Vector3 coinAreaMin, coinAreaMax;
	public GameObject[] multiplayerObjects = new GameObject[0];

	void Start() {
		if (PhotonNetwork.inRoom)
			RandomMatchmaker.Instance.SetMap(this);
		else
			SinglePlayerManager.Instance.mapController = this;
	}

	public void MultiplayerSetup(bool multiplayer) {
		foreach (GameObject go in multiplayerObjects)
			go.SetActive(multiplayer);
	}

	public virtual Transform GetRespawn(bool race) {
		return spawnPoints[Random.Range(0, spawnPoints.Length)];
	}

	public Vector3 RandomCoinPos() {
		return new Vector3(Random.Range(coinAreaMin.x, coinAreaMax.x), Random.Range(coinAreaMin.y, coinAreaMax.y), Random.Range(coinAreaMin.z, coinAreaMax.z));
	}

	// The index of the zone the hill stands in.
	public int CheckKing(Transform hill) {
		for (int i = 0; i < kingZones.Length; i++)
			if (kingZones[i].position == hill.position)
				return i;
		return 0;
	}

	public Transform GetKingZone(ref int zone) {
		zone = (zone + 1) % kingZones.Length;
		return kingZones[zone];
	}

	public void SinglePlayerSetup(GameObject car) {
		Transform spawn = GetRespawn(false);
		car.transform.position = spawn.position;
		car.transform.rotation = spawn.rotation;
	}
}
