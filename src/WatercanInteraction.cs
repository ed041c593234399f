/*
 * Emission stays off until a collider enters the trigger, then runs for two seconds; each entry
 * schedules its own stop.
 */
using UnityEngine;

public class WatercanInteraction : MonoBehaviour
{
	void Start ()
	{
		this.GetComponent<ParticleSystem>().enableEmission = false;
	}
	
	void OnTriggerEnter ()
	{
		this.GetComponent<ParticleSystem>().enableEmission = true;
		Invoke("stopEmmision",2);
	}
	
	void stopEmmision ()
	{
		this.GetComponent<ParticleSystem>().enableEmission = false;
	}
}
