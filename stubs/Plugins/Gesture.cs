// Stand-in for the EasyTouch plug-in: one touch event's data. Not the plug-in itself.
using UnityEngine;

public class Gesture
{
	public GameObject pickedObject;
	public int fingerIndex;
	public EasyTouch.SwipeDirection swipe;
	public Vector2 position;

	/// <summary>
	/// The world point under the touch at the depth of position3D. There is no screen here, so
	/// `position` is read as an offset in world units along the main camera's right and up axes.
	/// </summary>
	public Vector3 GetTouchToWorldPoint(Vector3 position3D)
	{
		Camera cam = Camera.main;
		if (cam == null)
			return position3D;
		return position3D + cam.transform.right * position.x + cam.transform.up * position.y;
	}
}
