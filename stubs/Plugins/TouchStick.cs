// Stand-in for the Control Freak plug-in: one touch stick. The host moves it like a finger would,
// with Press(vec) and Release(). Not the plug-in itself.
using UnityEngine;

public class TouchStick
{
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
}
