// Stand-in for the engine (UnityEngine): a box-shaped collider. Not the engine itself.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}
}
