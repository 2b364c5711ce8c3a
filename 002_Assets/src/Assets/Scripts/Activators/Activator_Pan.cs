/*
 * Fires when it receives the PAN_STOP message; it ignores all other messages.
 */
using System;
using UnityEngine;



public class Activator_Pan : Activator
{
	public override void sendMessage(ActivatorMessage message)
	{
		base.sendMessage(message);
		
		if (message == ActivatorMessage.PAN_STOP)
			activate();
	}
}
