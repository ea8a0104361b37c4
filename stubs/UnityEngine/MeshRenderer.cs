// Stand-in for the engine (UnityEngine): the renderer of a mesh. Not the engine itself.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
