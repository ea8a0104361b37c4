// Stand-in for the engine (UnityEngine): base of every engine object; a destroyed object equals null. Not the engine itself.
using System;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		static bool Dead(Object o) => (object)o == null || o.destroyed;

		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => !Dead(o);

		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Destroys at once, with OnDisable and OnDestroy running inside this call; Unity delays
		/// destruction until after the current Update loop.
		/// </summary>
		public static void Destroy(Object o) => Engine.Destroy(o);

		public static Object FindObjectOfType(Type type)
		{
			foreach (Component c in Engine.components)
				if (type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy)
					return c;
			return null;
		}
	}
}
