using UnityEngine;

// Sends the local car's place to the other players. While the car rides a moving platform it is
// parented there, so the world position is sent instead of the local one.
public class PositionTracker : Photon.MonoBehaviour {
	public static PositionTracker Instance;

	bool worldPosition;

	void Start() {
		if (photonView.isMine)
			Instance = this;
	}

	public void WorldPositionToggle(bool world) {
		worldPosition = world;
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		if (stream.isWriting) {
			stream.SendNext(worldPosition ? transform.position : transform.localPosition);
			stream.SendNext(transform.rotation);
		}
		else {
			transform.position = (Vector3)stream.ReceiveNext();
			transform.rotation = (Quaternion)stream.ReceiveNext();
		}
	}
}
