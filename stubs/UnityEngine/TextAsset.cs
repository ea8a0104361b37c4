// Stand-in for the engine (UnityEngine): a text file loaded from Resources. Not the engine itself.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text) => this.text = text;

		public string text { get; }
	}
}
