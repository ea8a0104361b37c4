/*
 * Flies a steered unit to the basket for a camera preview and then puts everything back.
 * StartFlyThrough switches to the follow camera, places it at the disc facing the basket with
 * SmoothFollow off, hides the disc HUD, records this object's position and asks the IMovable to
 * move to the basket. While the object is enabled it listens on the Apex message bus, and a
 * terminal navigation event during a flight starts GoBackToOriginalPosition. That coroutine waits
 * two seconds, restores the position, cameras and HUD, and clears inFlight.
 */
using System;
using System.Collections;
using Apex;
using Apex.Steering;
using UnityEngine;
using Apex.Services;
using Apex.Messages;

public class FlyThroughUnit : MonoBehaviour, IHandleMessage<UnitNavigationEventMessage>
{
	private IMovable _unit;
	private Vector3 startPosition;
	private bool inFlight;

	private void Awake()
	{
		// Resolved once here and reused by every StartFlyThrough.
		this._unit = this.As<IMovable>();
	}

	private void Start()
	{
	}

	public void StartFlyThrough()
	{
		// Calls made while a flight or its two-second return is pending are ignored, because
		// inFlight clears only at the end of GoBackToOriginalPosition.
		if (inFlight)
			return;

		// Disable the main camera.
		GameBRIMENIX.Instance.inGameGUIMgr.getMainCamera().enabled = false;
		GameBRIMENIX.Instance.inGameGUIMgr.getFollowCamera().enabled =true;
		
		// Put the follow camera at the disc.
		GameBRIMENIX.Instance.inGameGUIMgr.getFollowCamera().transform.position = GameBRIMENIX.Instance.currentDisc.transform.position;
		GameBRIMENIX.Instance.inGameGUIMgr.getFollowCamera().transform.LookAt(GameBRIMENIX.Instance.DiscBasket.transform.position);
		
		// Disable the smooth follow camera.
		GameBRIMENIX.Instance.inGameGUIMgr.getFollowCamera().GetComponent<SmoothFollow>().enabled=false;

		// Saved before the move so the return coroutine can put the unit back here.
		this.startPosition = this.transform.position;
		this._unit.MoveTo(GameBRIMENIX.Instance.DiscBasket.transform.position, false);

		BRIMENIXUtil.toggleAllDiscHUD (false);

		this.inFlight = true;

	}

	void OnEnable(){
		GameServices.messageBus.Subscribe<UnitNavigationEventMessage>(this);

	}

	void OnDisable(){
		GameServices.messageBus.Unsubscribe<UnitNavigationEventMessage>(this);

	}

	private IEnumerator GoBackToOriginalPosition(){
		yield return new WaitForSeconds(2f);
		
		this.transform.position = this.startPosition;
		
		// Enable the main camera.
		GameBRIMENIX.Instance.inGameGUIMgr.getMainCamera().enabled = true;
		
		GameBRIMENIX.Instance.inGameGUIMgr.getFollowCamera().enabled =false;
		GameBRIMENIX.Instance.inGameGUIMgr.getFollowCamera().GetComponent<SmoothFollow>().enabled=true;
		
		BRIMENIXUtil.toggleAllDiscHUD(true);
		this.inFlight = false;

	}

	public void Handle(Apex.Messages.UnitNavigationEventMessage message)
	{

		// Messages arriving outside a flight are dropped.
		if (!inFlight)
			return;

		switch(message.eventCode)
		{
		// All five listed outcomes, arrival or any failure to go on, end the flight the same way;
		// other event codes are ignored.
		case UnitNavigationEventMessage.Event.DestinationReached:

			this.StartCoroutine("GoBackToOriginalPosition");

			break;
		case UnitNavigationEventMessage.Event.Stuck:

			this.StartCoroutine("GoBackToOriginalPosition");

			break;
			case UnitNavigationEventMessage.Event.StoppedDestinationBlocked:

			this.StartCoroutine("GoBackToOriginalPosition");

				break;
		case UnitNavigationEventMessage.Event.StoppedNoRouteExists:

			this.StartCoroutine("GoBackToOriginalPosition");

			break;
		case UnitNavigationEventMessage.Event.StoppedUnitOutsideGrid:

			this.StartCoroutine("GoBackToOriginalPosition");

			break;
		}


	}
}
