/*
 * Each run writes the text of the "msg" attribute to the Unity console.
 */
using UnityEngine;

public class Action_Debug : GCAction
{
	private string message;

	public Action_Debug()
	{
	}

	public override void activate()
	{
		Debug.Log(message);
	}

	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		message = node.getAttribute("msg");
	}

}
