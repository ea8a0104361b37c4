// Stand-in for the NGUI plug-in: tweens the local scale from `from` to `to` over `duration`
// seconds, frame by frame. Not the plug-in itself.
using UnityEngine;

public class TweenScale : MonoBehaviour
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	public float duration = 1f;

	private float factor;
	private int direction;

	/// <summary>Back to the start: factor 0 and the scale at `from`.</summary>
	public void Reset()
	{
		factor = 0f;
		direction = 0;
		transform.localScale = from;
	}

	/// <summary>Runs toward `to` (forward) or back toward `from`.</summary>
	public void Play(bool forward)
	{
		direction = forward ? 1 : -1;
	}

	void Update()
	{
		if (direction == 0)
			return;
		factor = Mathf.Clamp01(factor + direction * Time.deltaTime / duration);
		transform.localScale = Vector3.Lerp(from, to, factor);
		if (factor == 0f || factor == 1f)
			direction = 0;
	}
}
