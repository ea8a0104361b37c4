/*
 * Stops a disc- or watcher-tagged body entering this basket trigger when it is not yet kinematic:
 * the physics flag is cleared, motion is zeroed, gravity is turned on, and playTouchedBasketRimSFX
 * is cleared so BasketRimCollisionHandler stays silent afterwards.
 */
using UnityEngine;

public class BasketDiscTrigger : MonoBehaviour {	
	// The big Muff. :)
	public void OnTriggerEnter (Collider other)
	{		
		if( (other.collider.gameObject.tag.Equals((BRIMENIXUtil.Tags)[BRIMENIXUtil.TagType.DiscTag])) 
			|| (other.collider.gameObject.tag.Equals((BRIMENIXUtil.Tags)[BRIMENIXUtil.TagType.WatcherTag])) )
		{			
			if(!other.collider.gameObject.rigidbody.isKinematic)
			{				
				other.collider.gameObject.GetComponent<discStat>().PhysicsEnabled = false;
				other.collider.gameObject.rigidbody.velocity = new Vector3(0,0,0);
				other.collider.gameObject.rigidbody.angularVelocity = new Vector3(0,0,0);
				other.collider.gameObject.rigidbody.useGravity = true;
				(GameBRIMENIX.Instance).playTouchedBasketRimSFX = false;
			}
		}
	}
}
