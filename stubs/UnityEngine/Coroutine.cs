// Stand-in for the engine (UnityEngine): a running coroutine, resumed by the frame loop as its yield allows. Not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string name;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		float until;
		int frame;

		internal Coroutine(MonoBehaviour owner, string name, IEnumerator routine)
		{
			this.owner = owner;
			this.name = name;
			stack.Push(routine);
		}

		internal bool Ready()
		{
			if (done || Time.frameCount <= frame)
				return false;
			switch (wait)
			{
				case WaitForSeconds _: return Time.time + 1e-4f >= until;
				// A frame lasts its real 0.02 s while a download is pending.
				case WWW w: return w.isDone || w.task.Wait(20);
				case Coroutine c: return c.done;
				default: return true;
			}
		}

		internal void Advance()
		{
			frame = Time.frameCount;
			wait = null;
			try
			{
				while (!done)
				{
					IEnumerator top = stack.Peek();
					if (!top.MoveNext())
					{
						stack.Pop();
						done = stack.Count == 0;
						continue;
					}
					if (top.Current is IEnumerator nested)
					{
						stack.Push(nested);
						continue;
					}
					wait = top.Current;
					if (wait is WaitForSeconds ws)
						until = Time.time + ws.seconds;
					return;
				}
			}
			catch (Exception e)
			{
				done = true;
				Debug.LogError(e);
			}
		}
	}
}
