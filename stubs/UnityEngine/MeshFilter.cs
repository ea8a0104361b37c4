// Stand-in for the engine (UnityEngine): holds an object's mesh. Not the engine itself.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		Mesh m;

		public Mesh mesh { get => m ??= new Mesh(); set => m = value; }
	}
}
