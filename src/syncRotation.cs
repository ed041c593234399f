/*
 * Rotates the object at fixed per-axis degrees per second, and one second after Awake snaps it to
 * the orientation implied by the shared ServerProperties clock so clients line up.
 */
using UnityEngine;

public class syncRotation : MonoBehaviour {

	public int xRotationSpeed;
	public int yRotationSpeed;
	public int zRotationSpeed;
	
	float startingX;
	float startingY;
	float startingZ;
	
	void Awake()
	{
		Invoke("refreshServerObject",1);
		
		// The starting angles are read before any Update spin, so the later snap is measured from
		// the original orientation.
		startingX = transform.rotation.eulerAngles.x;
		startingY = transform.rotation.eulerAngles.y;
		startingZ = transform.rotation.eulerAngles.z;
	}

    public void refreshServerObject() {
		
        GameObject gameProp = GameObject.Find("PhotonProperties");

        if (gameProp == null)
        {
			Debug.LogError("Photon Properties Object Missing!");
			return;
        }
		
        float syncedTime = gameProp.GetComponent<ServerProperties>().time;

        // Absolute angle is start plus clock times speed, discarding local spin; for example start
        // y 0, speed 30 and time 12 give y 360.
        transform.rotation = Quaternion.Euler(startingX+((syncedTime)* xRotationSpeed), startingY+((syncedTime) * yRotationSpeed), startingZ+((syncedTime) * zRotationSpeed));
    }
	
	// Update is called once per frame
	void Update () {
		
		transform.Rotate((xRotationSpeed) * Time.deltaTime,(yRotationSpeed) * Time.deltaTime,(zRotationSpeed) * Time.deltaTime);
	}
}
