// Stand-in for the engine (UnityEngine): what draws an object; keeps its material and enabled flag. Not the engine itself.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m;
		public bool enabled = true;

		public Material material { get => m ??= new Material(); set => m = value; }
	}
}
