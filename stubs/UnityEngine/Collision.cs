// Stand-in for the engine (UnityEngine): a contact the host reports with SendMessage("OnCollisionEnter", collision). Not the engine itself.
namespace UnityEngine
{
	public class Collision
	{
		public Collision(Collider other, Vector3 point, Vector3 normal)
		{
			collider = other;
			contacts = new[] { new ContactPoint { point = point, normal = normal } };
		}

		public Collider collider { get; }
		public ContactPoint[] contacts { get; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Rigidbody rigidbody => collider.rigidbody;
	}
}
