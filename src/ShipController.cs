/*
 * Spins each listed object about its Y axis at its own degrees-per-second speed.
 */
using UnityEngine;

public class ShipController : MonoBehaviour
{
	public RotationObject[] ships;
	
	void Update() {
		foreach (RotationObject shipObj in ships) {
			shipObj.objectToRotate.Rotate(0,shipObj.rotationSpeed * Time.deltaTime ,0);
		}
	}
}
