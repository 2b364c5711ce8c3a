/*
 * Fires on every mouse press it receives and reports the press as handled. isClickable is set
 * before the base widget set-up runs.
 */
using UnityEngine;



public class Activator_MouseDown : Activator
{	
	public override void initFromXmlNode(GCXmlNode node)
	{
		isClickable = true;
		base.initFromXmlNode(node);
	}
	
	public override void localUpdate(float deltaTime)
	{
	}
	
	public override bool mouseDown(Point2D mouseLoc)
	{
		activate();
		return true;
	}	
}
