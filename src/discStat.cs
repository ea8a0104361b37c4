using UnityEngine;

/// <summary>
/// Per-disc flight state: PhysicsEnabled while the disc flies (read by FrisbeePhysics, cleared on
/// contact). While the current disc flies it keeps DistanceToBasket current for the landing message.
/// </summary>
public class discStat : MonoBehaviour
{
	public bool PhysicsEnabled;

	void FixedUpdate()
	{
		if(PhysicsEnabled && GameBRIMENIX.Instance.currentDisc == gameObject && GameBRIMENIX.Instance.DiscBasket != null)
		{
			GameBRIMENIX.Instance.DistanceToBasket = BRIMENIXUtil.GetDistanceToBasket(transform.position);
		}
	}
}
