/*
 * Moves the object back and forth along its local x axis at 10 units per second scaled by frame
 * time, stepping a counter once per frame. Start schedules refreshServerObject one second later,
 * which reads the server time from the PhotonProperties object and replays the same stepping for
 * that time. Update and the replay share currentPos and positive, so Update carries on from
 * wherever the replay stopped.
 */
using UnityEngine;

public class BoxingWall : MonoBehaviour
{
	float startingX;
	int currentPos;
	public int movementRange = 1000;
	bool positive = true;
	
	// Use this for initialization
	void Start ()
	{
		Invoke("refreshServerObject", 1);
	}

	public void refreshServerObject()
	{
		GameObject photonProperties = GameObject.Find("PhotonProperties");
		DB.Log(DB.Dave, "I got Updated!!!");

		float time = photonProperties.GetComponent<ServerProperties>().time;

		// Replays the Update stepping once per frame of server time above 100. For example, time
		// 350 runs 250 seconds of frames.
		while (time > 100)
		{

			if (positive)
			{
				// With movementRange 1000 the direction flips once currentPos passes 500 and again
				// below -500, so each sweep spans about 1002 steps, and the turning step already
				// moves the new way.
				if (currentPos > (movementRange / 2))
				{
					positive = false;
					transform.Translate(Vector3.left * Time.deltaTime * 10);
				}
				else
				{
					transform.Translate(Vector3.right * Time.deltaTime * 10);
				}

				currentPos++;
			}
			else
			{
				if (currentPos < 0 - (movementRange / 2))
				{
					positive = true;
					transform.Translate(Vector3.right * Time.deltaTime * 10);
				}
				else
				{
					transform.Translate(Vector3.left * Time.deltaTime * 10);
				}
				
				currentPos--;
			}
			time -= Time.deltaTime;
		}












	}
	
	// Update is called once per frame
	void Update () 
	{
		if(positive)
		{
			if (currentPos > (movementRange/2))
			{
				positive = false;
				transform.Translate(Vector3.left * Time.deltaTime * 10);
			}
			else
			{
				transform.Translate(Vector3.right * Time.deltaTime * 10);
			}
			
			currentPos++;
		}
		else
		{
			if(currentPos < 0 - (movementRange/2))
			{
				positive = true;
				transform.Translate(Vector3.right * Time.deltaTime * 10);
			}
			else
			{
				transform.Translate(Vector3.left * Time.deltaTime * 10);
			}
			
			currentPos--;
		}
	}
}
