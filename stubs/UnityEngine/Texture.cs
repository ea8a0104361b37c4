// Stand-in for the engine (UnityEngine): base of textures. Not the engine itself.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}
}
