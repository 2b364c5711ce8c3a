// Stand-in for Android Native's event library (UnionAssets.FLE): listeners by event name, called when the plugin dispatches that name.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
	public class EventDispatcher : MonoBehaviour
	{
		private Dictionary<string, Action> listeners = new Dictionary<string, Action>();

		public void addEventListener(string eventName, Action handler)
		{
			Action current;
			listeners.TryGetValue(eventName, out current);
			listeners[eventName] = current + handler;
		}

		public void dispatch(string eventName)
		{
			Action handler;
			if (listeners.TryGetValue(eventName, out handler) && handler != null)
			{
				handler();
			}
		}
	}
}
