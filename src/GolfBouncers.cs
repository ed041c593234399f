/*
 * When a collider named undertray leaves the trigger, goUp raises the bouncer and plays its child
 * particles, and Invoke runs goDown 0.25 seconds later to lower it and stop them.
 */
using UnityEngine;

public class GolfBouncers : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponentInChildren<ParticleSystem>().Stop ();
	}
	
	void OnTriggerExit(Collider e)
	{
		if(e.name != "undertray")
			return;

		goUp ();
	}

	void goUp()
	{
		transform.localPosition = new Vector3(0,0,0.075f);
		GetComponentInChildren<ParticleSystem>().Play ();
		Invoke("goDown", 0.25f);
	}

	void stopEmission()
	{
		GetComponentInChildren<ParticleSystem>().Stop();
	}

	void goDown()
	{
		transform.localPosition = new Vector3 (0, 0, 0);
		GetComponentInChildren<ParticleSystem> ().Stop ();
	}
}
