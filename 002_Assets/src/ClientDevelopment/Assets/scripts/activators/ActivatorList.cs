/*
 * A list of activators built from a node's activator children. Its methods forward local updates,
 * post-initialization and cleanup to every member in list order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ActivatorList : List<Activator>
{	
	public ActivatorList(GCXmlNode node)
	{
		// Any Activators parsed will survive beyond the scope of this constructor
		
		foreach(GCXmlNode activatorNode in node.getChildren("activator"))
		{
			GameObject go = new GameObject(activatorNode.getAttribute("id"));
			
			// The type attribute gets the Activator_ prefix, so type Timer resolves to
			// Activator_Timer.
			Activator temp = Activator.getActivatorByType("Activator_" + activatorNode.getAttribute("type"));
			// init runs with null first, and then initFromXmlNode reads the activator's settings
			// from its node.
			temp.init(null);
			temp.initFromXmlNode(activatorNode);
			
			Add(temp);
			
		}
	}
	
	public void localUpdate(float deltaTime)
	{
		foreach (Activator temp in this)
		{
			temp.localUpdate(deltaTime);
		}
	}
	
	public void postInit()
	{
		foreach (Activator temp in this)
		{
			temp.postInit();
		}
	}
	
	
	public void cleanup()
	{
		foreach (Activator temp in this)
		{
			temp.cleanup();
		}
	}
}
