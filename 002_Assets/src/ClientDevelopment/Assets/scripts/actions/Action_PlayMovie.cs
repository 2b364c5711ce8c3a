/*
 * Finds the scene child named by the widget attribute on each activation and tells it to play.
 */
using UnityEngine;

public class Action_PlayMovie : GCAction
{
	private string widgetID = string.Empty;

	public override void activate()
	{
		scene.getChild(widgetID).play();
	}

	public override void initialize (Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		widgetID = node.getAttribute("widget");
	}
}
