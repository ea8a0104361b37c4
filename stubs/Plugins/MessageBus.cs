// Stand-in for the Apex Path plug-in's message bus: handlers subscribe per message type and get
// every message of that type posted. Not the plug-in itself.
using System;
using System.Collections.Generic;
using Apex.Messages;

namespace Apex.Services
{
	public class MessageBus
	{
		private readonly Dictionary<Type, List<object>> handlers = new Dictionary<Type, List<object>>();

		public void Subscribe<T>(IHandleMessage<T> handler)
		{
			if (!handlers.TryGetValue(typeof(T), out List<object> list))
				handlers[typeof(T)] = list = new List<object>();
			if (!list.Contains(handler))
				list.Add(handler);
		}

		public void Unsubscribe<T>(IHandleMessage<T> handler)
		{
			if (handlers.TryGetValue(typeof(T), out List<object> list))
				list.Remove(handler);
		}

		/// <summary>Hands the message to each handler subscribed when the post starts.</summary>
		public void Post<T>(T message)
		{
			if (!handlers.TryGetValue(typeof(T), out List<object> list))
				return;
			foreach (object h in list.ToArray())
				((IHandleMessage<T>)h).Handle(message);
		}
	}
}
