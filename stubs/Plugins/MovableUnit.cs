// Stand-in for the Apex Path plug-in: a unit that moves in a straight line toward its
// destinations at `speed` units a second and posts DestinationReached on the message bus when it
// arrives at the last one. Not the plug-in itself.
using System.Collections.Generic;
using Apex.Messages;
using Apex.Services;
using UnityEngine;

namespace Apex.Steering
{
	public class MovableUnit : MonoBehaviour, IMovable
	{
		public float speed = 20f;
		/// <summary>Closer than this counts as arrived.</summary>
		public float arrivalDistance = 0.05f;

		private readonly Queue<Vector3> destinations = new Queue<Vector3>();

		/// <summary>Goes to position, after the queued ones when append, else instead of them.</summary>
		public void MoveTo(Vector3 position, bool append)
		{
			if (!append)
				destinations.Clear();
			destinations.Enqueue(position);
		}

		void Update()
		{
			if (destinations.Count == 0)
				return;
			Vector3 dest = destinations.Peek();
			transform.position = Vector3.MoveTowards(transform.position, dest, speed * Time.deltaTime);
			if (Vector3.Distance(transform.position, dest) > arrivalDistance)
				return;
			transform.position = dest;
			destinations.Dequeue();
			if (destinations.Count == 0)
				GameServices.messageBus.Post(new UnitNavigationEventMessage(gameObject, UnitNavigationEventMessage.Event.DestinationReached));
		}
	}
}
