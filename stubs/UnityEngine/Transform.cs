// Stand-in for the engine (UnityEngine): position, rotation and scale in a parent-child hierarchy. Not the engine itself.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform up_;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get => up_; set => SetParent(value); }

		// Keeps the world pose, as the engine does.
		public void SetParent(Transform p)
		{
			if (ReferenceEquals(p, up_))
				return;
			// Only position and rotation are restored after the move, and the local scale stays as
			// it was. Unity's SetParent also changes the local scale so the world scale stays the
			// same.
			Vector3 pos = position;
			Quaternion rot = rotation;
			Engine.ChangeActive(gameObject, () =>
			{
				up_?.children.Remove(this);
				up_ = p;
				p?.children.Add(this);
			});
			position = pos;
			rotation = rot;
		}

		public Vector3 position
		{
			get => up_ is null ? localPosition : up_.TransformPoint(localPosition);
			set => localPosition = up_ is null ? value : up_.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => up_ is null ? localRotation : up_.rotation * localRotation;
			set => localRotation = up_ is null ? value : Quaternion.Inverse(up_.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		/// <summary>
		/// This stub matches only a direct child whose name is exactly the given string, and gives
		/// null otherwise. Unity's Find also takes a path such as "a/b" and walks down it.
		/// </summary>
		public Transform Find(string name) => children.Find(c => c.name == name);

		public Transform FindChild(string name) => Find(name);

		public void LookAt(Transform target) => LookAt(target.position);

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0)
				rotation = Quaternion.LookRotation(d);
		}

		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

		public void RotateAroundLocal(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 s = localScale;
			Vector3 v = localPosition + localRotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
			return up_ is null ? v : up_.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = localScale;
			Vector3 v = Quaternion.Inverse(localRotation) * ((up_ is null ? p : up_.InverseTransformPoint(p)) - localPosition);
			return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
		}

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
	}
}
