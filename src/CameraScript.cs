using UnityEngine;

// Follows the target from behind and above, looking at it.
public class CameraScript : MonoBehaviour {
	public Transform target;
	public float distance = 8;
	public float height = 3;

	// Public so a new target can be taken up at once.
	public void Start() {
		LateUpdate();
	}

	void LateUpdate() {
		if (!target)
			return;
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.LookAt(target.position);
	}
}
