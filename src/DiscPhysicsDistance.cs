using UnityEngine;

public class DiscPhysicsDistance : MonoBehaviour {
	
	// Constants
	private const double g = -9.81; // gravity constant
	/// <summary>
	/// The forces use this fixed mass, not the rigidbody mass that getMass returns.
	/// </summary>
	private const double m = 0.175; // mass of the frisbee in kgs (175 grams)
	private const double RHO = 1.23; // density of the air molecule
	private const double AREA = 0.0568; // surface area of the frisbee: pi r^2 where r = 12cm
	private const double CL0 = 0.1; // no up-lift when at zero attack
	private const double CLA = 1.4; // form the graph mentioned in the frisbee paper
	private const double CD0 = 0.08; // no drag when at zero attack. Just a starting point. Mostly friction
	private const double CDA = 2.72; // form the graph mentioned in the frisbee paper
	private const double ALPHA0 = -4.0; // this is the attack angle when the lift is zero
	
	// Controls
	private double alpha; // the attack angle is the the angle between the frisbee and the horizontal
	
	private FrisbeeState fs_old; // from the last iteration
	

	/// <summary>
	/// Must run before progress. Alpha is read only here, so later changes to DiscElevationAngle
	/// need another init.
	/// </summary>
	public void init() {

		alpha = GameBRIMENIX.Instance.DiscElevationAngle;

		fs_old = new FrisbeeState(); 
		fs_old.drag = fs_old.lift = 0;	
	}
	
	public double getMass() {
	  return transform.rigidbody.mass;
    }
    
	/// <summary>
	/// Alpha is in degrees and converted per term. For example, alpha 10 gives CL = 0.1 + 14·π/180
	/// ≈ 0.344 and CD = 0.08 + 2.72·(0.244)² ≈ 0.242.
	/// </summary>
	public FrisbeeState progress(double vx) {
		
		// calculate the lift and drag		
		double CL = CL0 + (CLA * alpha) * System.Math.PI/180.0;
		// the drag increases with the square of the attack angle	
		double CD = CD0 + CDA * System.Math.Pow((alpha - ALPHA0) * System.Math.PI/180.0, 2.0);		
		// Lift includes the weight m·g, so it is net vertical force and turns negative at low
		// speed. vx 20 with alpha 10 gives about 4.81 - 1.72 ≈ 3.09.
		double lift = (RHO * System.Math.Pow(vx, 2.0) * AREA * CL / 2.0 + m * g);
		// Always zero or negative, so applied along the heading it slows the disc.
		double drag = (-RHO * m * System.Math.Pow(vx, 2.0) * AREA * CD); // opposes movement at 180 degrees
		
		FrisbeeState fs = new FrisbeeState();
		fs.attack = alpha;
		fs.lift = lift;
		fs.drag = drag;
		
		return fs;
	}		
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void AddRequiredForceToDisc()
	{
		// 1. acquire the xz component of the velocity vector
		Vector3 velocity = transform.rigidbody.velocity;		
		velocity.y = 0;						
        // Heading angle measured from +x toward +z.
        double direction = System.Math.Atan2(velocity.z, velocity.x);	
        double velocity_m = velocity.magnitude;
		
		// 2. calculate the lift and drag magnitudes
		FrisbeeState fs = progress(velocity_m);
		
		// 3. break the drag force into its xz components (note that is always opposite to direction of movement)
		double dragX = fs.drag * System.Math.Sin(direction);
		double dragZ = fs.drag * System.Math.Cos(direction);				
		// The cosine part goes on world x and the sine part on world z, matching Atan2(z, x).
		// Moving along +x, all drag lands on x.
		transform.rigidbody.AddForce((float)dragZ, (float)fs.lift, (float)dragX);
		
		// Update for next iteration
		fs_old = fs;
	}
}
