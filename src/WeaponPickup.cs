using UnityEngine;

// A weapon pickup on a race map: the local car's touch raises "equippedBall", "equippedMine" or
// "equippedNothing" + the local player's ID, which the race battle mode listens to.
public class WeaponPickup : MonoBehaviour {
	static readonly string[] Events = { "equippedBall", "equippedMine", "equippedNothing" };

	public WeaponType type;

	void OnTriggerEnter(Collider other) {
		if (other.name == "frontcol" && other.transform.parent.parent.tag == "PlayerCar")
			Eventmanager.TriggerEvent(Events[(int)type] + PhotonNetwork.player.ID);
	}
}
