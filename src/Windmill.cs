/*
 * Sets the x rotation angle to server time times speed, so time 9 at speed 10 gives 90 degrees.
 * serverUpdate takes the time as an argument and keeps the angles captured in Start, while
 * refreshServerObject reads the time from PhotonProperties.
 */
using UnityEngine;

public class Windmill : serverRoomObject {
    public int speed = 10;

    Quaternion quat = new Quaternion();
    Vector3 vec = new Vector3();

	// Use this for initialization
	void Start () {
        quat = transform.rotation;
        vec = quat.eulerAngles;
	}

    public void refreshServerObject()
    {
        GameObject photonProperties = GameObject.Find("PhotonProperties");
        float time = 0;
        time = photonProperties.GetComponent<ServerProperties>().time;

        transform.rotation = Quaternion.Euler(time * speed, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);


    }

    public override void serverUpdate(float time) {
        vec.x = time * speed;
        quat.eulerAngles = vec;
        transform.rotation = quat;
    
    }
}
