// Stand-in for the SmoothFollow camera script: keeps the object `distance` away from the target
// horizontally and `height` above it, looking at it. Not the script itself.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10f;
	public float height = 5f;

	void LateUpdate()
	{
		if (target == null)
			return;
		// Stay on the side the camera already is on, so a spinning target does not swing it round.
		Vector3 away = transform.position - target.position;
		away.y = 0f;
		if (away.sqrMagnitude < 0.0001f)
			away = Vector3.back;
		transform.position = target.position + away.normalized * distance + Vector3.up * height;
		transform.LookAt(target);
	}
}
