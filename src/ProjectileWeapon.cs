using UnityEngine;

// A pooled weapon: equipped it rides on the front (a shot) or back (a mine) of the local car. A
// fired shot flies forward and a mine stays put; a hit on another car scores for the owner, and a
// spent weapon hides itself and asks its owner's mode to take it back.
public class ProjectileWeapon : MonoBehaviour {
	public bool equipped;
	public bool ShootForward = true;
	public float speed = 60;
	public float lifeTime = 5;
	public float mountDistance = 3;

	bool fired;
	float life;

	public void Equip() {
		Transform car = ControlScript.Instance.newVehicle.transform;
		transform.parent = car;
		transform.position = car.position + car.forward * (ShootForward ? mountDistance : -mountDistance);
		transform.rotation = car.rotation;
		equipped = true;
		fired = false;
	}

	public void Fire() {
		transform.parent = null;
		equipped = false;
		fired = true;
		life = lifeTime;
	}

	void Update() {
		if (!fired)
			return;
		if (ShootForward)
			transform.position += transform.forward * speed * Time.deltaTime;
		if ((life -= Time.deltaTime) <= 0)
			Spent();
	}

	void OnTriggerEnter(Collider other) {
		if (!fired || other.transform.root.tag != "EnemyCar")
			return;
		PhotonNetwork.player.AddScore(1);
		Spent();
	}

	void Spent() {
		fired = false;
		gameObject.SetActive(false);
		Eventmanager.TriggerEvent("removeMe" + PhotonNetwork.player.ID);
	}
}
