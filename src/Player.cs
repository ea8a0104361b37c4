/*
 * At start, gives the GameBRIMENIX singleton this player's cross target and positions the cursor.
 * GetTrajectoryVelocity returns the launch velocity that reaches a target under constant gravity
 * over fixed physics steps. Along the way it records the scaled distance and travel time on the
 * singleton.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	public GameObject _crossTarget;
	public Transform spawnTarget;
	public float distance=1;
	private float horizontalOffset;
	private float lob=0.1f; // lower means less degree
	private Vector3 startingVelocity;
	// Use this for initialization
	void Start () {

		GameBRIMENIX.Instance.crossTarget=_crossTarget;
		BRIMENIXUtil.setCursorTargetPosition();

	
	}
	
	public	Vector3 GetTrajectoryVelocity(Vector3 startingPosition, Vector3 targetPosition, float lob, Vector3 gravity)
	{
		// Start by computing number of frames to reach target

		float dt = Time.fixedDeltaTime;
		
		float distance=0f;
		
		distance=Vector3.Distance(startingPosition, targetPosition)*3.2f;
		
		GameBRIMENIX.Instance.DistanceToCursorTarget=distance;
		
		// Example: points 10 apart give a distance of 32 and a travel time of 1.12 seconds, then
		// ceil(1.12 / dt) frames scaled by DiscElevationAngle.
		float travelTime=distance/100+0.8f;
		
		GameBRIMENIX.Instance.TravelTimeToCrossTarget=travelTime;
		
		float travelFrames = Mathf.Ceil (travelTime / dt);
		float tn = GameBRIMENIX.Instance.DiscElevationAngle * travelFrames;
		
		Vector3 gdt = dt * dt * gravity;
		Vector3 b = targetPosition;
		Vector3 a = startingPosition;
		// The result is velocity per step; the division by dt below converts it to velocity per
		// second.
		Vector3 velo = ((a + (tn*tn + tn) * gdt / 2.0f) - b) * -1f  / tn;	
		
		// fix Velocity
		velo/=dt;

		return velo;

	}
}
