using UnityEngine;

// The crate the cargo plane drops. The local car's touch collects the reward; once the timer runs
// out the master removes the crate, and whoever did not collect it missed the drop.
public class BonusCrate : MonoBehaviour {
	public float timer = 30;

	bool collected;

	void OnTriggerEnter(Collider other) {
		if (collected || other.name != "frontcol" || other.transform.parent.parent.tag != "PlayerCar")
			return;
		collected = true;
		RandomMatchmaker.Instance.CollectedBonusCrate(transform);
	}

	// Once someone has collected it the crate stays only a moment longer.
	public void ReduceTimer() {
		timer = Mathf.Min(timer, 1);
	}

	void Update() {
		if (PhotonNetwork.isMasterClient && (timer -= Time.deltaTime) <= 0)
			RandomMatchmaker.Instance.RemoveBonusCrate();
	}
}
