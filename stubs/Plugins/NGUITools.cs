// Stand-in for the NGUI plug-in's helpers. Not the plug-in itself.
using UnityEngine;

public static class NGUITools
{
	/// <summary>Activates or deactivates the object and all its children.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActiveRecursively(state);
	}
}
