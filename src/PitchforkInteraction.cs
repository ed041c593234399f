/*
 * While a collider is inside the trigger, the second child is shown instead of the first; leaving
 * restores them.
 */
using UnityEngine;

public class PitchforkInteraction : MonoBehaviour {
	
	void OnTriggerEnter () {
		transform.GetChild(0).gameObject.SetActive(false);
		transform.GetChild(1).gameObject.SetActive(true);
	}
	
	void OnTriggerExit() {
		transform.GetChild(0).gameObject.SetActive(true);
		transform.GetChild(1).gameObject.SetActive(false);
	}
}
