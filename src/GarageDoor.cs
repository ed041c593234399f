using UnityEngine;

public class GarageDoor : MonoBehaviour {

	public GameObject door;
	
	public bool opening = true;
	public bool closing = false;
	
	/// <summary>
	/// Local x limits of the door. It slides one unit per second between them.
	/// </summary>
	private float closedX = 1.54f, openX = 3.98f;

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () 
	{
		if(opening)
		{
			if(door.transform.localPosition.x < openX)
			{
				door.transform.localPosition = new Vector3(door.transform.localPosition.x + Time.deltaTime, door.transform.localPosition.y, door.transform.localPosition.z);
			}
			
			else
			{
				// Reaching openX only clears the flag and the script stays enabled. Only a
				// finished close disables it.
				opening = false;
			}
		}
		
		if(closing)
		{
			if(door.transform.localPosition.x > closedX)
			{
				door.transform.localPosition = new Vector3(door.transform.localPosition.x - Time.deltaTime, door.transform.localPosition.y, door.transform.localPosition.z);
			}
			
			else
			{
				closing = false;
				this.enabled = false;
			}
		}
	


	}
	void OnTriggerEnter(Collider otherCollider)
	{

		if(otherCollider.name != "frontcol")
			return;
		if(otherCollider.gameObject.transform.parent.transform.parent.gameObject.tag != "PlayerCar" && ControlScript.Instance.multiPlayer)
			return;
		
		setOpen();

	}
	
	void OnTriggerExit(Collider otherCollider)
	{
		if(otherCollider.name != "frontcol")
			return;
		
		if(otherCollider.gameObject.transform.parent.transform.parent.gameObject.tag != "PlayerCar" && ControlScript.Instance.multiPlayer)
			return;
		
		setClose();
	}
	
	/// <summary>
	/// Both flags are set together so the door moves in one direction at a time. Opening wakes the
	/// script again after a finished close disabled it.
	/// </summary>
	public void setOpen()
	{
		enabled = true;
		closing = false;
		opening = true;
	}
	
	public void setClose()
	{
		opening = false;
		closing = true;
	}
}
