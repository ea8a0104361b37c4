// Stand-in for the engine (UnityEngine): a material's texture and colour. Not the engine itself.
namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
	}
}
