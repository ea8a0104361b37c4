// Stand-in for the engine (UnityEngine): base of the game's scripts, with coroutines and Invoke. Not the engine itself.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

		/// <summary>
		/// A missing method throws here; Unity logs an error instead.
		/// </summary>
		public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName).Invoke(this, null), methodName);

		Coroutine StartCoroutine(IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine(this, name, routine);
			Engine.routines.Add(c);
			c.Advance();
			return c;
		}

		public void StopCoroutine(string methodName) => Engine.routines.ForEach(c => c.done |= c.owner == this && c.name == methodName);

		public void StopAllCoroutines() => Engine.routines.ForEach(c => c.done |= c.owner == this);

		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

		public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.owner == this && i.method == methodName);
	}
}
