/*
 * Enables the scene child named by target_id by setting its ActiveEnabled flag when activated.
 */
using UnityEngine;

public class Action_UnlockTarget : GCAction
{
	private string targetID;
	
	public override void activate()
	{
		scene.getChild(targetID).ActiveEnabled = true;
	}

	public override void initialize (Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		targetID = node.getAttribute("target_id");
	}
}
