// Stand-in for the engine (UnityEngine): one point of a contact with its normal. Not the engine itself.
namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 point, normal;
	}
}
