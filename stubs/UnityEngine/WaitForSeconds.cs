// Stand-in for the engine (UnityEngine): makes a coroutine wait the given game time. Not the engine itself.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}
}
