// Stand-in for the engine (UnityEngine): a scene object holding components, with activation and messages. Not the engine itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = (Transform)AddComponent(typeof(Transform));
		}

		internal bool activeInHierarchy => !destroyed && self && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public bool activeSelf => self;

		public bool active { get => activeInHierarchy; set => Engine.ChangeActive(this, () => self = value); }

		public void SetActiveRecursively(bool state) => Engine.ChangeActive(this, () => SetFlags(transform, state));

		static void SetFlags(Transform t, bool state)
		{
			t.gameObject.self = state;
			foreach (Transform c in t.children)
				SetFlags(c, state);
		}

		public GameObject gameObject => this;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
		public Camera camera => GetComponent<Camera>();

		public Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c));

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.components.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy)
				Engine.Wake(mb);
			return c;
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null);

		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
			{
				var m = c is MonoBehaviour ? Engine.FindMethod(c.GetType(), methodName) : null;
				if (m != null && !c.destroyed)
					Engine.Run(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }));
			}
		}

		/// <summary>
		/// The whole name is compared as it stands, so a name containing '/' is not read as a
		/// hierarchy path here, unlike in Unity's Find.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy);
	}
}
