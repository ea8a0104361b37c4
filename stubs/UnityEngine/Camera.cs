// Stand-in for the engine (UnityEngine): a camera's settings; nothing is drawn. Not the engine itself.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;

		public float fov { get => fieldOfView; set => fieldOfView = value; }

		public static Camera main => (Camera)Engine.components.Find(c => c is Camera cam && cam.enabled && c.tag == "MainCamera" && c.gameObject.activeInHierarchy);
	}
}
