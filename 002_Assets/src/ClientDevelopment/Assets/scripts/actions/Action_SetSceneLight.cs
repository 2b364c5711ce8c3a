/*
 * Parses a float lighting value from XML and applies it to the owning scene on activation.
 */
using UnityEngine;

public class Action_SetSceneLight : GCAction
{
	private float newValue;
	
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		newValue = GCTools.stringToFloat(node.getAttribute("value"));
	}

	public override void activate()
	{
		base.activate();
		scene.setLighting(newValue);
	}
}
