// Stand-in for the Control Freak plug-in's input axes, read from stick 0 of the live
// TouchController. Not the plug-in itself.
using UnityEngine;

public static class CFInput
{
	public static float GetAxis(string name)
	{
		TouchController ctrl = Object.FindObjectOfType(typeof(TouchController)) as TouchController;
		if (ctrl == null)
			return 0f;
		Vector2 v = ctrl.GetStick(0).GetVec();
		return name == "Horizontal" ? v.x : name == "Vertical" ? v.y : 0f;
	}
}
