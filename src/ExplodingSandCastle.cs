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
		// Any collider sets it off. The castle is hidden and the particles burst out in its place.
		gameObject.renderer.enabled = false;
		gameObject.GetComponentInChildren<ParticleSystem>().enableEmission = true;
		gameObject.GetComponentInChildren<ParticleSystem>().renderer.enabled = true;
	}


}
