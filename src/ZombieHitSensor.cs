using UnityEngine;
using ExitGames.Client.Photon;

// On each car's PhotonCollider, which only our own car turns on in an infection round. Touching
// another car's PhotonCollider is one side's report of the contact: our zombie sends the hit test
// to the survivor's client; as a survivor we log it, and the second report within 1.5 s tags us.
public class ZombieHitSensor : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		VehicleInfectionScript ours = transform.parent.GetComponent<VehicleInfectionScript>();
		VehicleInfectionScript theirs = other.transform.parent ? other.transform.parent.GetComponent<VehicleInfectionScript>() : null;
		if (other.name != "PhotonCollider" || transform.parent.tag != "PlayerCar" || !ours || !theirs || !ours.gameMode.ModeActive)
			return;
		bool zombie = CustomPropertiesHelper.instance.state.ToString().Contains("Zombie");
		bool theyZombie = ((PlayerState)(byte)theirs.photonView.owner.customProperties["state"]).ToString().Contains("Zombie");
		if (zombie && !theyZombie)
			ours.SendZombieHitTest(new Hashtable { { "playerHit", theirs.photonView.viewID }, { "playerHitBy", ours.photonView.viewID }, { "hitTime", PhotonNetwork.time } });
		else if (!zombie && theyZombie && ours.gameMode.CheckCollisionList(theirs.photonView.viewID, PhotonNetwork.time))
			theirs.ConfirmHit();
	}
}
