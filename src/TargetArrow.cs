using UnityEngine;

// Points the arrow at the current target, in the near colour while the target is within
// farDistance and in the far colour beyond it.
public class TargetArrow : MonoBehaviour {
	public static TargetArrow Instance;

	public GameObject arrow;
	public float farDistance = 100;

	Color nearColour = Color.yellow;
	Color farColour = Color.red;
	Transform target;

	void Awake() {
		Instance = this;
	}

	public void SetColors(Color near, Color far) {
		nearColour = near;
		farColour = far;
	}

	public void ChangeTarget(GameObject go) {
		target = go.transform;
		arrow.SetActive(true);
	}

	public void ChangeTarget(GameObject go, Color colour) {
		SetColors(colour, colour);
		ChangeTarget(go);
	}

	public void RemoveTarget() {
		target = null;
		arrow.SetActive(false);
	}

	void LateUpdate() {
		if (!target)
			return;
		arrow.transform.LookAt(target.position);
		arrow.renderer.material.color = Vector3.Distance(arrow.transform.position, target.position) < farDistance ? nearColour : farColour;
	}
}
