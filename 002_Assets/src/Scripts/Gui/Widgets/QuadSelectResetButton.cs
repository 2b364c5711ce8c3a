/*
 * On click, calls resetMe on every QuadSelectButton sharing its parent, then handles the click as
 * the base widget does.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuadSelectResetButton : GhostGameWidget
{
	private List<QuadSelectButton> buddyList = new List<QuadSelectButton>();

	public override void initFromXmlNode(GCXmlNode node)
	{
		isClickable = true;
		base.initFromXmlNode(node);
	}
	
	public override void postInit ()
	{
		base.postInit ();
		foreach(Widget wid in this.parent.getChildren())
		{
			if(wid is QuadSelectButton)
			{
				buddyList.Add((QuadSelectButton)wid);
			}
		}
	}
	
	public override bool mouseDown (Point2D mouseLoc)
	{
		// The resets run before base.mouseDown and happen whatever it returns.
		foreach(QuadSelectButton qb in buddyList)
		{
			qb.resetMe();
		}
		
		return base.mouseDown (mouseLoc);
	}
}
