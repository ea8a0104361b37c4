using UnityEngine;

/// <summary>
/// Each frame moves the mesh bounds to a 1-unit box halfway into the view depth, so the camera
/// never culls the mesh. With near 0.3 and far 1000, the box sits 500.15 ahead.
/// </summary>
public class DisableFrustumCulling : MonoBehaviour {
	public Camera cam;
	
    void Update () {
		// get the world-space position around which to calculate the bounding sphere
		Vector3 camPos = cam.transform.position;
		Vector3 camDir = Vector3.Normalize(cam.transform.forward);
		float meshDepth = (cam.farClipPlane-cam.nearClipPlane)/2f + cam.nearClipPlane;
		
		Vector3 meshPos = camPos + camDir*meshDepth;
		// Bounds live in the mesh's local space, hence the inverse transform.
		Vector3 localMeshPos = transform.InverseTransformPoint(meshPos);
		
		// get the actual mesh
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		
		// give the mesh a new bounding sphere
		mesh.bounds = new Bounds(localMeshPos, Vector3.one); // make the bounding sphere bigger if you have to
    }
}
