// Stand-in for the engine (UnityEngine): an image of a given size; pixels are not kept. Not the engine itself.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}
}
