/*
 * Applies steering forces to a thrown disc on each physics step. Start, also rerun through init,
 * stores 3.2 times the distance from the main camera to the basket. AddRequiredForceToDisc maps
 * that distance to a divisor for the wind force and adds a sideways push from discTiltCount.
 * FixedUpdate applies these forces only while discStat physics is on and the disc is neither out
 * of bounds nor dead, and it handles a death touch that came before any basket or ground touch.
 */
using System;
using UnityEngine;

public class FrisbeePhysics : MonoBehaviour
{
	/// <summary>
	/// Keeps its last value if Start finds no basket or GUI manager; before it is first set it is
	/// 0, which selects the divisor 10.
	/// </summary>
	private float distanceTobasket;

    public void init()
    {
        // Each throw takes the wind band from its own distance to the basket.
        Start();
    }

    public double getMass()
    {
        return base.transform.rigidbody.mass;
    }

    private void Start()
    {
		if (GameBRIMENIX.Instance.DiscBasket != null && GameBRIMENIX.Instance.inGameGUIMgr != null) {
			distanceTobasket = Vector3.Distance (GameBRIMENIX.Instance.inGameGUIMgr.getMainCamera ().transform.position, GameBRIMENIX.Instance.DiscBasket.transform.position)*3.2f;
		}

    }

    private void FixedUpdate()
    {


        if (!GameBRIMENIX.Instance.discOutOfBounds && base.transform != null && base.transform.gameObject.GetComponent<discStat>().PhysicsEnabled && !GameBRIMENIX.Instance.discTouchedDeath)
        {
            this.AddRequiredForceToDisc();
        }

        // This runs even when the forces were skipped; clearing the flag before the sleep call
        // makes the call happen once per death touch.
        if (GameBRIMENIX.Instance.discTouchedDeath && !GameBRIMENIX.Instance.discTouchedBasket && !GameBRIMENIX.Instance.discTouchedGround)
        {
            GameBRIMENIX.Instance.discTouchedDeath = false;
            BRIMENIXUtil.putDiscToSleep(this.gameObject.transform);
        }
    }

    private void AddRequiredForceToDisc()
    {

		// Objects whose name contains "trailPath" get no wind, only the tilt force.
		if (!this.gameObject.name.Contains ("trailPath")) {

			float relativeFactor = 1f;

			// Closer throws divide the wind more: a camera 50 units from the basket gives 160 and
			// the divisor 6, so a WindSpeed of 12 pushes with 2.
			if (distanceTobasket <= 100) {
				relativeFactor = 10f;
			} else if (distanceTobasket > 100 && distanceTobasket <= 200) {
				relativeFactor = 6f;
			} else {
				relativeFactor=4f;
			}
				
			
			// Wind named RIGHT pushes along the disc's -right axis and LEFT along +right; any
			// other direction adds no wind.
			if (GameBRIMENIX.Instance.windDirection.Equals (BRIMENIXUtil.Direction [BRIMENIXUtil.DirectionType.DirectionRIGHT]))
			{
				this.transform.rigidbody.AddForce (-this.transform.right * (GameBRIMENIX.Instance.WindSpeed/relativeFactor));
			} else if (GameBRIMENIX.Instance.windDirection.Equals (BRIMENIXUtil.Direction [BRIMENIXUtil.DirectionType.DirectionLEFT])) {

				this.transform.rigidbody.AddForce (this.transform.right * (GameBRIMENIX.Instance.WindSpeed/relativeFactor));
			}

		}


        // Both branches add right times discTiltCount times 3, so a tilt of -1.5 pushes 4.5 toward
        // -right and a tilt of 2 pushes 6 toward +right; zero adds nothing.
        if (GameBRIMENIX.Instance.discTiltCount < 0)
        {
            this.transform.rigidbody.AddForce(this.transform.right * (GameBRIMENIX.Instance.discTiltCount * 3f));
        }
        else if (GameBRIMENIX.Instance.discTiltCount > 0)
        {
            this.transform.rigidbody.AddForce(-this.transform.right * (-GameBRIMENIX.Instance.discTiltCount * 3f));
        }

    }
}
