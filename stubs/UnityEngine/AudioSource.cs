// Stand-in for the engine (UnityEngine): plays sounds; keeps the clips played so a run can read them. Not the engine itself.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public List<AudioClip> played = new List<AudioClip>();

		public void PlayOneShot(AudioClip clip) => played.Add(clip);
	}
}
