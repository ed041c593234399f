/*
 * Draws a 45-pixel bar along the screen bottom with a keyboard movement hint on every GUI pass.
 */
using UnityEngine;

public class GUIUtils : MonoBehaviour {
	
	void OnGUI() {
		GUI.BeginGroup(new Rect(0, Screen.height-45,  Screen.width, 45));
		GUI.Box(new Rect(0, 0, Screen.width, 45), string.Empty);
		GUI.Label(new Rect(10, 10, Screen.width, 50), "INFO: Moving the Character with keyboard arrows.");
		GUI.EndGroup();
	}
}
