// Stand-in for the Control Freak plug-in: one touch stick. The host moves it like a finger would,
// with Press(vec) and Release(). Not the plug-in itself.
using UnityEngine;

public class TouchStick
{
	public enum StickDir { NEUTRAL, U, UR, R, DR, D, DL, L, UL }

	/// <summary>Tilt below this reads as NEUTRAL in GetDigitalDir.</summary>
	public float digitalDeadZone = 0.5f;

	private bool pressed;
	private Vector2 vec;
	private int releaseFrame = -2;

	/// <summary>Host: the stick is held at vec (each axis -1..1).</summary>
	public void Press(Vector2 vec)
	{
		pressed = true;
		this.vec = vec;
	}

	/// <summary>Host: the finger lifts; the stick centres.</summary>
	public void Release()
	{
		pressed = false;
		vec = Vector2.zero;
		releaseFrame = Time.frameCount;
	}

	public bool Pressed()
	{
		return pressed;
	}

	/// <summary>True in the frame that runs next after Release().</summary>
	public bool JustReleased()
	{
		return !pressed && Time.frameCount == releaseFrame + 1;
	}

	public Vector2 GetVec()
	{
		return vec;
	}

	public float GetTilt()
	{
		return Mathf.Clamp01(vec.magnitude);
	}

	/// <summary>Degrees clockwise from up, -180..180.</summary>
	public float GetAngle()
	{
		return Mathf.Atan2(vec.x, vec.y) * Mathf.Rad2Deg;
	}

	/// <summary>The direction in 8 sectors of 45 degrees, or only U/R/D/L when not eightWay.</summary>
	public StickDir GetDigitalDir(bool eightWay)
	{
		if (GetTilt() < digitalDeadZone)
			return StickDir.NEUTRAL;
		float a = (GetAngle() + 360f) % 360f;
		if (!eightWay)
			return new[] { StickDir.U, StickDir.R, StickDir.D, StickDir.L }[(int)((a + 45f) / 90f) % 4];
		return (StickDir)(1 + (int)((a + 22.5f) / 45f) % 8);
	}

	/// <summary>
	/// The stick as a 3D vector: on the XY plane when vertical, else on the XZ plane; then turned
	/// by yaw degrees about the up axis.
	/// </summary>
	public Vector3 GetVec3d(bool vertical, float yaw)
	{
		Vector3 v = vertical ? new Vector3(vec.x, vec.y, 0f) : new Vector3(vec.x, 0f, vec.y);
		return Quaternion.Euler(0f, yaw, 0f) * v;
	}
}
