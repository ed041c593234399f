using UnityEngine;

// The tank's turret: each shot launches a shell from the muzzle.
public class EvtenoTurret : MonoBehaviour {
	public GameObject shell;
	public Transform muzzle;
	public float shotSpeed = 50;

	public void Fire() {
		GameObject shot = (GameObject)Instantiate(shell, muzzle.position, muzzle.rotation);
		shot.rigidbody.velocity = muzzle.forward * shotSpeed;
	}
}
