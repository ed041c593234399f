using UnityEngine;

public class ExplodingSandCastle : MonoBehaviour
{

	public ExplodingSandCastle()
	{
		return;
	}

	void OnTriggerEnter(Collider col)
	{
		DB.Log(DB.Dave, "triggered");
		DB.Log(DB.Dave, "activated");
		// Any collider sets it off. The castle is hidden and emission stopped, but the particle
		// renderer stays visible.
		gameObject.renderer.enabled = false;
		gameObject.GetComponentInChildren<ParticleSystem>().enableEmission = false;
		gameObject.GetComponentInChildren<ParticleSystem>().renderer.enabled = true;
	}


}
