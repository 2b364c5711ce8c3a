/*
 * Swaps the sprite shown by a scene child's graphic to the configured sprite name. This happens
 * only when the child exists and its graphic is a UISprite; anything else is ignored.
 */
using UnityEngine;

public class Action_SetSprite : GCAction
{
	private string targetName;
	private string spriteName;
	
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		targetName = node.getAttribute("widget");
		spriteName = node.getAttribute("sprite");
	}

	public override void activate()
	{
		base.activate();
		Widget tempObject = scene.getChild(targetName);
		if (tempObject != null && tempObject.graphic is UISprite)
		{
			(tempObject.graphic as UISprite).spriteName = spriteName;
		}
		
	}
}
