/*
 * Activates or deactivates a GameObject found by name using NGUITools.SetActive, skipping it
 * silently if none is found.
 */
using UnityEngine;

public class Action_SetObjectActive : GCAction
{
	private string targetName;
	private bool targetState = true;
	
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		targetName = node.getAttribute("target");
		// The state is read from the sprite attribute and defaults to true, so without that
		// attribute the object is activated.
		targetState = GCTools.stringToBool(node.getAttribute("sprite"), true);
	}

	public override void activate()
	{
		base.activate();
		GameObject tempObject = GameObject.Find(targetName);
		if (tempObject != null)
		{
			NGUITools.SetActive(tempObject, targetState);
		}
		
	}
}
