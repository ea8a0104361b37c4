// Stand-in for the engine (UnityEngine): a part attached to a GameObject, with the old shortcut properties. Not the engine itself.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public Rigidbody rigidbody => go.rigidbody;
		public Collider collider => go.collider;
		public Renderer renderer => go.renderer;
		public AudioSource audio => go.audio;
		public ParticleEmitter particleEmitter => go.particleEmitter;
		public Camera camera => go.camera;

		public string tag { get => go.tag; set => go.tag = value; }

		public override string name { get => go.name; set => go.name = value; }

		public Component GetComponent(Type type) => go.GetComponent(type);

		public T GetComponent<T>() => go.GetComponent<T>();

		public void SendMessage(string methodName) => go.SendMessage(methodName);

		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
	}
}
