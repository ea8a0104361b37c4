// Stand-in for the engine (UnityEngine): a collider shape; contacts are reported by the host, not detected. Not the engine itself.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}
}
