/*
 * Spins the object on each physics step about one local axis at rotationSpeed degrees per second,
 * reversed when spinCounterClockwise is set. When a collider named frontcol enters, its
 * grandparent car is reparented under the object so it rides the spin. If a PositionTracker
 * exists, it is switched to world positions. Leaving undoes both. In multiplayer only a car tagged
 * PlayerCar is captured, and the _in flag pairs entry with exit and gates a ride timer.
 */
using UnityEngine;

public class basicrotation : MonoBehaviour
{

	public basicrotation.rotationDirections rotationDirection;
	
	public float rotationSpeed;

	public bool spinCounterClockwise;

	public GameObject playerCar;
	
	public bool _in = false;

    private float inTimer = 0;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	void FixedUpdate ()
	{
		rotateObject();


        if (_in)
        {
            inTimer += Time.deltaTime;
            // After 45 seconds inside, the achievement check runs on each further step until the
            // car leaves, because the timer restarts only on the next entry.
            if (inTimer >= 45f)
            {
                AchievementTriggerManager.Instance.CheckTrigger("Shaken Not Stirred");
            }
        }
    }
	
	void rotateObject ()
	{
		
		if(!spinCounterClockwise)
		{
			if(rotationDirection == rotationDirections.X)
			{
				gameObject.transform.Rotate(Vector3.right * rotationSpeed * Time.deltaTime);
			}
			
			else if(rotationDirection == rotationDirections.Y)
			{
				gameObject.transform.Rotate(Vector3.up * rotationSpeed * Time.deltaTime);
			
			}
			
			else if(rotationDirection == rotationDirections.Z)
			{
				gameObject.transform.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime);
			}
		}
		
		else
		{
			if(rotationDirection == rotationDirections.X)
			{
				gameObject.transform.Rotate(Vector3.right * -rotationSpeed * Time.deltaTime);
			}
			
			else if(rotationDirection == rotationDirections.Y)
			{
				gameObject.transform.Rotate(Vector3.up * -rotationSpeed * Time.deltaTime);
			}
			
			else if(rotationDirection == rotationDirections.Z)
			{
				gameObject.transform.Rotate(Vector3.forward * -rotationSpeed * Time.deltaTime);
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.name != "frontcol")
			return;
		
		// A second entry while a car is held is ignored, so playerCar keeps the first car.
		if (_in)
			return;
		
		if (ControlScript.Instance.multiPlayer)
		{
			if(other.gameObject.transform.parent.transform.parent.gameObject.tag != "PlayerCar")
				return;
		}
		
		_in = true;
        inTimer = 0;
		playerCar = other.gameObject.transform.parent.transform.parent.gameObject;
		playerCar.transform.parent = gameObject.transform;
		if (PositionTracker.Instance)
			PositionTracker.Instance.WorldPositionToggle(true);
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.name != "frontcol")
			return;
		
		if (!_in)
			return;
		
		if (ControlScript.Instance.multiPlayer)
		{
			if(other.gameObject.transform.parent.transform.parent.gameObject.tag != "PlayerCar")
				return;
		}
		
		_in = false;

		// Releases the car stored on entry back to the scene root.
		playerCar.transform.parent = null;
		if (PositionTracker.Instance)
			PositionTracker.Instance.WorldPositionToggle(false);
	}
	
	public enum rotationDirections
	{
		X, Y, Z
	}
}
