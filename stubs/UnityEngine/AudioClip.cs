// Stand-in for the engine (UnityEngine): a sound, known by its name. Not the engine itself.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
