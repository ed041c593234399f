using UnityEngine;

// A coin of the coin mode. The local car's touch scores it, and the master removes it for
// everyone.
public class CoinPickup : Photon.MonoBehaviour {
	// Set by the master's coin mode when it spawns the coin; other clients use the matchmaker's.
	public CoinMode ModeControl;
	public CoinType type;

	void OnTriggerEnter(Collider other) {
		if (other.name != "frontcol" || other.transform.parent.parent.tag != "PlayerCar")
			return;
		if (!ModeControl)
			ModeControl = RandomMatchmaker.Instance.coinMode;
		ModeControl.GiveCoin(type, transform);
		photonView.RPC("RemoveCoin", PhotonTargets.MasterClient);
	}

	[PunRPC]
	void RemoveCoin() {
		PhotonNetwork.Destroy(gameObject);
	}
}
