// Stand-in for the engine (UnityEngine): a mesh; only its bounds are kept. Not the engine itself.
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Bounds bounds;
	}
}
