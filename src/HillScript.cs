/*
 * Drives the single hill zone of king-of-the-hill. On creation it registers itself with the mode,
 * and it tints its renderer red when empty and green when the local player's front collider
 * enters, reporting entries and exits to the mode. Moving or refreshing the zone resets the tint
 * and points the target arrow at it.
 */
using UnityEngine;

public class HillScript : Photon.MonoBehaviour {
	static HillScript Instance;
	KingOfTheHillMode modeControl;

	[SerializeField]
	PhotonView myView;

	[SerializeField]
	Renderer HillRender;

	// Use this for initialization
	void Awake() {
		// A second hill destroys itself, so only the first one registers with the mode.
		if (Instance) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		modeControl = RandomMatchmaker.Instance.kingOfTheHillMode;
		modeControl.giveHill(this);
	}


	public void MoveHill(Transform newLocation) {
		Color mycolor = Color.red;
		mycolor.a = 0.1f;

		if (HillRender) {
			HillRender.material.SetColor("_TintColor", mycolor);
		}


		// Moves the parent, so the hill object must sit under a parent that carries the zone's
		// transform.
		transform.parent.position = newLocation.position;
		transform.parent.rotation = newLocation.rotation;
		transform.parent.localScale = newLocation.localScale;
		TargetArrow.Instance.ChangeTarget(gameObject);
	}

	void OnTriggerEnter(Collider trigger) {
		if (trigger.name == "frontcol") {
			modeControl.PlayerInZone(true);
			Color mycolor = Color.green;
			mycolor.a = 0.1f;
			HillRender.material.SetColor("_TintColor", mycolor);
			modeControl.triggerCountDown(null);
			TargetArrow.Instance.RemoveTarget();
		}
		else if (trigger.name == "PhotonCollider") {
			// Another player's collider only starts the countdown, passing that collider, while
			// the local entry passes null.
			modeControl.triggerCountDown(trigger);
		}
	}

	void OnTriggerExit(Collider trigger) {
		if (trigger.name == "frontcol") {
			Color mycolor = Color.red;
			mycolor.a = 0.1f;
			if (HillRender) {
				HillRender.material.SetColor("_TintColor", mycolor);
			}

			TargetArrow.Instance.ChangeTarget(gameObject);
			modeControl.PlayerInZone(false);
		}
	}

	public void Refresh() {
		Color mycolor = Color.red;
		mycolor.a = 0.1f;
		if (HillRender) {
			HillRender.material.SetColor("_TintColor", mycolor);
		}
		MainUIControler.Instance.SendUIMessage("The Zone has moved", 4f);
		TargetArrow.Instance.ChangeTarget(gameObject);
	}
}
