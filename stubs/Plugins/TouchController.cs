// Stand-in for the Control Freak plug-in: the on-screen controller holding the touch sticks.
// Not the plug-in itself.
using UnityEngine;

public class TouchController : MonoBehaviour
{
	public TouchStick[] sticks = { new TouchStick() };

	public TouchStick GetStick(int index)
	{
		return sticks[index];
	}

	/// <summary>There is no screen here, so the layout never changes.</summary>
	public bool LayoutChanged()
	{
		return false;
	}

	/// <summary>No screen is emulated, so the rect is empty.</summary>
	public Rect GetScreenEmuRect(bool landscape)
	{
		return new Rect(0f, 0f, 0f, 0f);
	}
}
