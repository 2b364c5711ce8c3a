/*
 * On activation, finds a GameObject by name and invokes the named method on it through Unity's
 * SendMessage. A missing object is skipped silently.
 */
using UnityEngine;

public class Action_SendMessage : GCAction
{
	private string objectName;
	private string methodName;
	
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		objectName = node.getAttribute("target");
		methodName = node.getAttribute("method");
	}

	public override void activate()
	{
		base.activate();
		GameObject tempObject = GameObject.Find(objectName);
		if (tempObject != null)
		{
			tempObject.SendMessage(methodName);
		}
		
	}
}
