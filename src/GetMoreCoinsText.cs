/*
 * Every five seconds while enabled, splits the current local time string and the saved last-login
 * string on slashes, colons and spaces. It compares their fields at positions 3 and 4 to choose
 * between GET MORE COINS and COLLECT FREE COINS!.
 */
using UnityEngine;

public class GetMoreCoinsText : MonoBehaviour {

	[HideInInspector]
	public string buttonText = "GET MORE COINS";


	// Use this for initialization
	void Start () {
		InvokeRepeating("setLabelText", 0f, 5f);
	}
	void OnEnable() {
		InvokeRepeating("setLabelText", 0f, 5f);
	}
	void OnDisable() {
		CancelInvoke("setLabelText");
	}
	
	void setLabelText() {
	
		string[] currentTime = System.DateTime.Now.ToString().Split('/',':',' ');
		
		string[] storedTime = SaveGameHandler.instance.GetLastLoginDate().Split('/',':',' ');
		
		// A saved string with fewer than four fields leaves buttonText unchanged.
		if (storedTime.Length < 4)
			return;
		
		// Equal fields at position 3, or a current position-3 value exactly one higher while the
		// saved position-4 value is not smaller, keep GET MORE COINS; anything else offers free
		// coins.
		if (storedTime[3] == currentTime[3])
			buttonText = "GET MORE COINS";
		else if ((int.Parse(storedTime[4]) >= int.Parse(currentTime[4]))
			&& (int.Parse(storedTime[3]) + 1 == int.Parse(currentTime[3])) )
				buttonText = "GET MORE COINS";
			else {
				buttonText = "COLLECT FREE COINS!";
			}	
			
	}
}
