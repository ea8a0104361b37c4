// Stand-in for the engine (UnityEngine): game time, advanced 0.02 s a frame by the frame loop. Not the engine itself.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float deltaTime => 0.02f;
		public static float fixedDeltaTime => 0.02f;
		// Kept as set; a frame is 0.02 s of game time whatever its value.
		public static float timeScale { get; set; } = 1;
	}
}
