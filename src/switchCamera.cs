using UnityEngine;
using System.Collections;
using System.Globalization;

/// <summary>
/// Holds the main (aiming) camera and the follow camera of the flight, and brings the player back
/// to the main camera after a landing.
/// </summary>
public class switchCamera : MonoBehaviour
{
	public Camera mainCamera;
	public Camera followCamera;

	/// <summary>
	/// Started by FrisbeeCollisionHandler on a landing. After a second the main camera is back, the
	/// landing is kept and the next throw comes; a hole already over is left to the basket.
	/// </summary>
	public IEnumerator backToMainCamera()
	{
		yield return new WaitForSeconds(1f);
		if(GameBRIMENIX.Instance.discTouchedBasket)
		{
			yield break;
		}
		mainCamera.enabled = true;
		followCamera.enabled = false;

		Vector3 landed = GameBRIMENIX.Instance.currentDisc.transform.position;
		GameBRIMENIX.Instance.LOCALDiscLandPosition = new Vector3(landed.x, landed.y + BRIMENIXConstants.SafeLandingOffset.y, landed.z);
		GameBRIMENIX.Instance.DistanceToBasket = BRIMENIXUtil.GetDistanceToBasket(landed);

		if(!GameBRIMENIX.Instance.MODE_SINGLEPLAYER && !GameBRIMENIX.Instance.MODE_TURNBASED)
		{
			BRIMENIXConstants.Instance.BRIMENIXPlayerInfo[GameBRIMENIX.Instance.sMyID][3] = GameBRIMENIX.Instance.DistanceToBasket.ToString(CultureInfo.InvariantCulture);
			BRIMENIXMultiplayer.ManageNextThrow();
			// ManageNextThrow only flags a local player who keeps the turn; ready that throw here.
			if(!GameBRIMENIX.Instance.sMyID.Equals(GameBRIMENIX.Instance.sActivePlayerID))
			{
				yield break;
			}
		}
		(FindObjectOfType(typeof(StartTournament)) as StartTournament).goToNextPositionActivePlayer();
	}
}
