/*
 * On activation, copies the found-image texture id and the script id into the congrats box
 * service, then activates it.
 */
using UnityEngine;

public class Action_ShowCongratsBox : GCAction
{
	private string textureID;
	private string scriptID;
	private Service_CongratsBox congratsSvc = Service.get<Service_CongratsBox>();

	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		textureID = node.getAttribute("found_image");
		scriptID = node.getAttribute("script");
	}

	public override void activate()
	{
		base.activate();
		congratsSvc.textureID = textureID;
		congratsSvc.scriptID = scriptID;
		congratsSvc.activate();
	}
}
