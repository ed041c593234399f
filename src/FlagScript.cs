using UnityEngine;

// The flag of the flag mode. The car that touches it carries it, and its carrier scores a point for
// every second held.
public class FlagScript : Photon.MonoBehaviour {
	public float carryHeight = 3;

	Transform carrier;
	float scoreTimer;

	public void Setup(MapController map) {
		transform.position = map.RandomCoinPos();
	}

	void OnTriggerEnter(Collider other) {
		if (other.name != "frontcol")
			return;
		Transform car = other.transform.parent.parent;
		if (car.tag != "PlayerCar" || car == carrier)
			return;
		photonView.RPC("Carry", PhotonTargets.All, car.GetComponent<PhotonView>().viewID);
	}

	[PunRPC]
	void Carry(int carViewID) {
		carrier = PhotonView.Find(carViewID).transform;
		scoreTimer = 1;
	}

	void Update() {
		if (!carrier)
			return;
		transform.position = carrier.position + Vector3.up * carryHeight;
		if (carrier.tag == "PlayerCar" && (scoreTimer -= Time.deltaTime) <= 0) {
			scoreTimer = 1;
			PhotonNetwork.player.AddScore(1);
		}
	}
}
