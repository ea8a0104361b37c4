// Stand-in for the Apex Path plug-in: a unit's navigation event. Not the plug-in itself.
using UnityEngine;

namespace Apex.Messages
{
	public class UnitNavigationEventMessage
	{
		public enum Event { None, DestinationReached, Stuck, StoppedDestinationBlocked, StoppedNoRouteExists, StoppedUnitOutsideGrid }

		public GameObject entity;
		public Event eventCode;

		public UnitNavigationEventMessage(GameObject entity, Event eventCode)
		{
			this.entity = entity;
			this.eventCode = eventCode;
		}
	}
}
