// Stand-in for the engine (UnityEngine): emits particles; counts those emitted so a run can read them. Not the engine itself.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public int emitted;
		public bool emit;

		public void Emit(int count) => emitted += count;
	}
}
