// Stand-in for the engine (UnityEngine): base of what a coroutine may yield. Not the engine itself.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
