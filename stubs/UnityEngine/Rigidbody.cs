// Stand-in for the engine (UnityEngine): a body moved by forces and gravity each fixed step; no collision detection. Not the engine itself.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		Vector3 v, force;
		bool sleeping;

		public float mass = 1;
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		// Setting a velocity that is not zero wakes the body.
		public Vector3 velocity
		{
			get => v;
			set
			{
				v = value;
				sleeping &= value == Vector3.zero;
			}
		}

		public void AddForce(Vector3 f)
		{
			force += f;
			sleeping = false;
		}

		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));

		public void Sleep()
		{
			sleeping = true;
			v = angularVelocity = Vector3.zero;
		}

		public void WakeUp() => sleeping = false;

		public bool IsSleeping() => sleeping;

		// Velocity first, then position, so a throw can be solved for this stepping.
		internal void Step(float dt)
		{
			if (!isKinematic && !sleeping)
			{
				v += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
				if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
				if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
				if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
				transform.position += v * dt;
			}
			force = Vector3.zero;
		}
	}
}
