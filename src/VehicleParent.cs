using UnityEngine;

// The car root: the held pedal and steering inputs, boost settings and the stunt score. In stunt
// mode time in the air with no wheel grounded builds tempScore, landing banks it into score and a
// crash loses it.
public class VehicleParent : MonoBehaviour {
	public Vehicles getthisVehicle;
	public bool autoShift = true;
	public int boostType;
	public float boostBurnRate = 1;
	public float boostPower = 1;

	[System.NonSerialized] public bool crashing;
	// Held by the touch controls until released.
	[System.NonSerialized] public bool gasPedal, brakePedal, leftPedal, rightPedal, boostPedal;
	[System.NonSerialized] public float score, tempScore, tempScoreMultiplier = 1;

	bool stuntMode;
	float airTime;
	WheelCollider[] wheels;

	void Awake() {
		foreach (WheelEnhance wheel in GetComponentsInChildren<WheelEnhance>())
			wheel.carScript = this;
		wheels = GetComponentsInChildren<WheelCollider>();
	}

	public void GasPedalOff() { gasPedal = false; }
	public void BrakePedalOff() { brakePedal = false; }
	public void LeftOff() { leftPedal = false; }
	public void RightOff() { rightPedal = false; }
	public void BoostOff() { boostPedal = false; }

	public void setStuntMode(bool on) {
		stuntMode = on;
		score = 0;
		EndJump();
	}

	void EndJump() {
		tempScore = airTime = 0;
		tempScoreMultiplier = 1;
	}

	void FixedUpdate() {
		if (crashing) {
			crashing = false;
			EndJump();
		}
		if (!stuntMode)
			return;
		bool grounded = false;
		foreach (WheelCollider wheel in wheels)
			grounded |= wheel.isGrounded;
		if (!grounded) {
			// Every whole second in the air raises the multiplier by one.
			airTime += Time.deltaTime;
			tempScoreMultiplier = 1 + (int)airTime;
			tempScore += 100 * tempScoreMultiplier * Time.deltaTime;
		}
		else if (tempScore > 0) {
			score += tempScore;
			EndJump();
		}
	}
}
