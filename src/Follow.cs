using UnityEngine;

// On the camera: keeps its offset from the target, its x held between the left and right bounds.
public class Follow : MonoBehaviour {
	private Transform target;
	private Transform right;
	private Transform left;
	private Vector3 offset;

	public void SetVars(Transform target, Transform right, Transform left) {
		this.target = target;
		this.right = right;
		this.left = left;
		offset = transform.position - target.position;
	}

	public void NullVars() {
		target = null;
		right = null;
		left = null;
	}

	void LateUpdate() {
		if (target != null) {
			Vector3 pos = target.position + offset;
			pos.x = Mathf.Clamp(pos.x, left.position.x, right.position.x);
			transform.position = pos;
		}
	}
}
