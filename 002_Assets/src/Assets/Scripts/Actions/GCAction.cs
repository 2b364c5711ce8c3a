/*
 * Base for XML-driven actions. instantiate maps a node's type attribute to a class named "Action_"
 * plus that type, creates it by reflection, and calls initialize to read the scene, delay and
 * delta_delay. Callers advance time with applyTimeIndex, which calls activate once when the index
 * reaches delay. resetDelayTimer re-arms it.
 */
using System;
using UnityEngine;

public class GCAction
{
	public float delay;
	public float deltaDelay;
	protected Scene scene;
	private bool delayPassed;

	public static GCAction instanceFromString(string type)
	{
		// A bare type name only resolves in the calling assembly or mscorlib. So type "Wait" works
		// only if a class Action_Wait exists there with no namespace.
		Type actionType = Type.GetType("Action_" + type);
		if (actionType == null)
		{
			return null;
		}
		return (GCAction)System.Activator.CreateInstance(actionType);
	}

	public static GCAction instantiate(Scene scene, GCXmlNode node)
	{
		GCAction action = instanceFromString(node.getAttribute("type"));
		if (action == null)
		{
			Debug.LogError("Couldn't create an instance of " + node.getAttribute("type"));
			return null;
		}
		action.initialize(scene, node);
		return action;
	}

	protected static UnityEngine.Object[] FindObjectsOfType(Type type)
	{
		return UnityEngine.Object.FindObjectsOfType(type);
	}

	public virtual void initialize(Scene scene, GCXmlNode node)
	{
		this.scene = scene;
		delay = GCTools.stringToFloat(node.getAttribute("delay"), 0f);
		deltaDelay = GCTools.stringToFloat(node.getAttribute("delta_delay"), 0f);
	}

	public virtual void postInit()
	{
	}

	public virtual void activate()
	{
	}

	public virtual void activateQuiet()
	{
	}

	public virtual void update(float deltaTime)
	{
	}

	public void resetDelayTimer()
	{
		delayPassed = false;
	}

	public void applyTimeIndex(float timeIndex)
	{
		if (!delayPassed && timeIndex >= delay)
		{
			delayPassed = true;
			activate();
		}
	}
}
