using UnityEngine;

public class GUIVehicleSpin : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

    void FixedUpdate()
    {
        // Turns about world up by a fixed amount per physics step, so spin speed follows the fixed
        // timestep.
        transform.RotateAround(Vector3.up, -0.01f);
    }

}
