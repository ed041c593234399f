/*
 * Gives each wheel's capsule collider its own physics material whose friction follows braking
 * input, and keeps the collider turned with the wheel's steering and camber. Start reads grip and
 * wideFric from the parent's CarWheelColScript, sets the secondary friction along local x, and
 * disables itself if that script is disabled. FixedUpdate rewrites the main friction on every
 * physics step. carScript is not set here and must be assigned before any step that skips the
 * e-brake branch.
 */
using UnityEngine;

#pragma warning disable 618

public class WheelEnhance : MonoBehaviour {
	
	private CarWheelColScript wheelColScript;
	[System.NonSerialized]
	public VehicleParent carScript;

	private WheelCollider wheelCol;	
	
	[System.NonSerialized]
	public PhysicMaterial mat;
	
	[System.NonSerialized]
	public float poppedRadius;
	[System.NonSerialized]
	public float poppedHeight;
	
	
	// Use this for initialization
	public void Start () 
	{
		wheelColScript=transform.parent.GetComponent<CarWheelColScript>();
        wheelCol = transform.parent.GetComponent<WheelCollider>();

		

		mat = new PhysicMaterial();
		mat.dynamicFriction2 = wheelColScript.grip*wheelColScript.wideFric*0.5f;
		mat.staticFriction2 = wheelColScript.grip*wheelColScript.wideFric*0.5f;
		mat.frictionDirection2 = Vector3.right;
		
		mat.bounciness = 0.5f;
		mat.bounceCombine = PhysicMaterialCombine.Average;
		
		GetComponent<CapsuleCollider>().material = mat;
		
		mat.dynamicFriction2 = wheelColScript.grip*wheelColScript.wideFric*0.5f;
		mat.staticFriction2 = wheelColScript.grip*wheelColScript.wideFric*0.5f;

		if(!wheelColScript.enabled)
		{
			this.enabled = false;
            Debug.Log("Turning off wheel thing2");
		}
	}
    void FixedUpdate()
    {
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, wheelCol.steerAngle,wheelColScript.camber);
        if (wheelColScript.ebrake && Input.GetButton(ControlScript.ebrakeButtonStatic))
        {
            mat.dynamicFriction = wheelColScript.grip * wheelColScript.wideFric * 0.5f;
            mat.staticFriction = wheelColScript.grip * wheelColScript.wideFric * 0.5f;
            
            mat.frictionCombine = PhysicMaterialCombine.Average;
        }
        else if (!carScript.autoShift && Input.GetAxis(ControlScript.brakeAxisStatic) > 0)
        {
            // Friction scales with the brake axis; grip 2, wideFric 1 and axis 0.5 give 2 × 1 ×
            // 0.3 × 0.5 = 0.3.
            mat.dynamicFriction = wheelColScript.grip * wheelColScript.wideFric * 0.3f * Input.GetAxis(ControlScript.brakeAxisStatic);
            mat.staticFriction = wheelColScript.grip * wheelColScript.wideFric * 0.3f * Input.GetAxis(ControlScript.brakeAxisStatic);
            
            mat.frictionCombine = PhysicMaterialCombine.Average;
        }
        else
        {
            // With no braking, zero friction combined by Minimum gives the contact zero main
            // friction, whatever the other surface.
            mat.dynamicFriction = 0;
            mat.staticFriction = 0;
            
            mat.frictionCombine = PhysicMaterialCombine.Minimum;
        }

    }
}
