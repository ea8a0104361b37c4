// Stand-in for the engine (UnityEngine): the world's gravity. Not the engine itself.
namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}
}
