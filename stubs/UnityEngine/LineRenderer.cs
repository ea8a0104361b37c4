// Stand-in for the engine (UnityEngine): the renderer of a line. Not the engine itself.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
	}
}
