/*
 * HUD that survives scene loads and shows a given car's speed in miles per hour and the current
 * weapon name.
 */
using UnityEngine;

public class UIControler : MonoBehaviour {

	static UIControler Instance;
	void Awake () {
		// A newer instance replaces the existing one, whose object is destroyed at once.
		if ( Instance )
		{
			Instance.gameObject.SetActive(false);
			DestroyImmediate(Instance.gameObject);
		}
		DontDestroyOnLoad( this );
		Instance = this;
	}

	[SerializeField]
	UILabel SpeedLable;
	[SerializeField]
	UILabel WepponLable;
	VehicleParent car;

	public void GiveCar(VehicleParent currentcar)
	{
		car = currentcar;
	}

	//Single player gets no car, so there is nothing to show there
	public void RunUpdate()
	{
		// Speed is scaled by 2.237 and rounded; for example 10 units per second shows as 22 MPH.
		if (car)
			SpeedLable.text = Mathf.RoundToInt(car.rigidbody.velocity.magnitude * 2.237f) + " MPH";
	}

	public void SetWepponLable(string Weppon)
	{
		WepponLable.text = Weppon;
	}
}
