using UnityEngine;

// A wheel's grip settings, read by the WheelEnhance on its capsule.
public class CarWheelColScript : MonoBehaviour {
	public float grip = 1;
	public float wideFric = 1;
	public float camber;
	public bool ebrake;
}
