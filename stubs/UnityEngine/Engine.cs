// Stand-in for the engine (UnityEngine): the host's frame loop and the registry of live objects. Not the engine itself.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static IEnumerable<GameObject> LiveObjects => objects.ToArray();

		/// <summary>One frame of 0.02 s: FixedUpdate, physics step, Update, coroutines and invokes, LateUpdate.</summary>
		public static void Step()
		{
			// Time here is always frameCount × 0.02 and ignores Time.timeScale, so scaled waits
			// and invokes never slow down; in Unity, time advances by the real frame time scaled
			// by timeScale.
			Time.frameCount++;
			Time.time = (float)(Time.frameCount * 0.02);
			StartPending();
			// FixedUpdate and the physics step run exactly once per frame here, because each frame
			// is one fixed step; Unity runs them zero or more times per frame as real time builds
			// up.
			Each<MonoBehaviour>(mb => Call(mb, "FixedUpdate"));
			Each<Rigidbody>(rb => rb.Step(Time.fixedDeltaTime));
			StartPending();
			Each<MonoBehaviour>(mb => Call(mb, "Update"));
			foreach (Coroutine c in routines.ToArray())
				if (c.Ready())
					c.Advance();
			routines.RemoveAll(c => c.done);
			foreach (var i in invokes.ToArray())
				if (i.at <= Time.time + 1e-4f && invokes.Remove(i) && !i.owner.destroyed)
					Run(() => FindMethod(i.owner.GetType(), i.method)?.Invoke(i.owner, null));
			Each<MonoBehaviour>(mb => Call(mb, "LateUpdate"));
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++)
				Step();
		}

		public static void RunSeconds(float s) => RunFrames((int)Math.Round(s / 0.02));

		public static bool RunUntil(Func<bool> done, float maxSeconds)
		{
			for (int n = (int)Math.Round(maxSeconds / 0.02); !done(); n--)
			{
				if (n <= 0)
					return false;
				Step();
			}
			return true;
		}

		/// <summary>Destroys every live object and clears coroutines, invokes and time, as a new scene starts.</summary>
		public static void Reset()
		{
			foreach (GameObject o in objects.ToArray())
				if (o.transform.parent is null)
					Destroy(o);
			objects.Clear();
			components.Clear();
			routines.Clear();
			invokes.Clear();
			Time.frameCount = 0;
			Time.time = 0;
			Time.timeScale = 1;
		}

		static void StartPending() => Each<MonoBehaviour>(mb =>
		{
			if (!mb.started && mb.awake)
			{
				mb.started = true;
				Call(mb, "Start");
			}
		});

		// Enabled components of active objects, over a snapshot so scripts may add or destroy objects.
		static void Each<T>(Action<T> action) where T : Component
		{
			foreach (Component c in components.ToArray())
				if (c is T t && !c.destroyed && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy && (!(c is MonoBehaviour mb) || mb.awake))
					action(t);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
					m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[(type, name)] = found;
		}

		// Life-cycle message without arguments, when the script has it.
		internal static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m != null && m.GetParameters().Length == 0)
				Run(() => m.Invoke(mb, null));
		}

		// As the engine does, an exception in a script is logged and the frame goes on.
		internal static void Run(Action action)
		{
			try
			{
				action();
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awake)
			{
				mb.awake = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.destroyed)
				Call(mb, "OnEnable");
		}

		// Runs a change of active flags or parents and sends OnEnable / OnDisable where activity changed.
		internal static void ChangeActive(GameObject root, Action change)
		{
			List<GameObject> tree = new List<GameObject>();
			Collect(root.transform, tree);
			bool[] before = tree.ConvertAll(o => o.activeInHierarchy).ToArray();
			change();
			for (int i = 0; i < tree.Count; i++)
			{
				if (before[i] == tree[i].activeInHierarchy)
					continue;
				foreach (Component c in tree[i].components.ToArray())
				{
					if (!(c is MonoBehaviour mb))
						continue;
					if (before[i])
					{
						if (mb.enabled)
							Call(mb, "OnDisable");
						routines.ForEach(r => r.done |= r.owner == mb);
					}
					else
						Wake(mb);
				}
			}
		}

		static void Collect(Transform t, List<GameObject> into)
		{
			into.Add(t.gameObject);
			foreach (Transform c in t.children)
				Collect(c, into);
		}

		internal static void Destroy(Object o)
		{
			if (o is null || o.destroyed)
				return;
			if (o is GameObject go)
			{
				foreach (Transform c in go.transform.children.ToArray())
					Destroy(c.gameObject);
				foreach (Component c in go.components.ToArray())
					DestroyComponent(c);
				go.transform.parent?.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (o is Component c)
			{
				// Destroying a Transform is ignored here without any message, while Unity logs an
				// error.
				if (c is Transform)
					return;
				DestroyComponent(c);
			}
			o.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb && mb.awake)
			{
				if (mb.enabled && c.gameObject.activeInHierarchy)
					Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
			}
			c.gameObject.components.Remove(c);
			components.Remove(c);
			routines.ForEach(r => r.done |= r.owner == c);
			invokes.RemoveAll(i => i.owner == c);
			c.destroyed = true;
		}
	}
}
