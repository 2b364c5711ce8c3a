/*
 * On activation, releases exclusivity for the named scene child through the exclusivity service,
 * reversing the request action.
 */
using UnityEngine;

public class Action_WidgetDropExclusivity : GCAction
{
	private string targetID;
	private Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();

	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		targetID = node.getAttribute("widget");
	}

	public override void activate()
	{
		base.activate();
		exclusivity.drop(scene.getChild(targetID));
	}
}
