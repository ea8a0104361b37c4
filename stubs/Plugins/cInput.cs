// Stand-in for the cInput plug-in: named keys whose states the host sets with SetKey. Not the
// plug-in itself.
using System.Collections.Generic;
using UnityEngine;

public static class cInput
{
	private static readonly Dictionary<string, bool> down = new Dictionary<string, bool>();
	private static readonly Dictionary<string, int> releaseFrame = new Dictionary<string, int>();
	private static int lastFrame;

	/// <summary>Engine.Reset sets the frame count back, so key states from before it are dropped.</summary>
	private static void DropStale()
	{
		if (Time.frameCount < lastFrame)
		{
			down.Clear();
			releaseFrame.Clear();
		}
		lastFrame = Time.frameCount;
	}

	/// <summary>Host: the key goes down or up. Going up is seen by GetButtonUp in the next frame.</summary>
	public static void SetKey(string name, bool isDown)
	{
		DropStale();
		if (!isDown && GetKey(name))
			releaseFrame[name] = Time.frameCount;
		down[name] = isDown;
	}

	public static bool GetKey(string name)
	{
		DropStale();
		return down.TryGetValue(name, out bool d) && d;
	}

	/// <summary>True in the frame that runs next after the key went up.</summary>
	public static bool GetButtonUp(string name)
	{
		DropStale();
		return releaseFrame.TryGetValue(name, out int f) && Time.frameCount == f + 1;
	}
}
