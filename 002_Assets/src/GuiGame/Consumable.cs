/*
 * A clickable item used up by one click. While it is active and visible, a click plays its script,
 * runs its action list and fades it out. It then clears ActiveEnabled, so later clicks return
 * false.
 */
using UnityEngine;

public class Consumable : FadingWidget
{
	private string scriptID;
	
	private ActionList actionList;
	
	public Consumable() {}

	public override void initFromXmlNode(GCXmlNode node)
	{
		isClickable = true;
		
		base.initFromXmlNode(node);
		
		scriptID = node.getAttribute("script");

		actionList = new ActionList(node, scene);
	}
		
	public override void postInit()
	{
		base.postInit();
	}
		
	public override bool mouseDown(Point2D mouseLoc)
	{
		if (ActiveEnabled && visible)
		{
			scene.playScript(scriptID);
            
			actionList.activate();
            
			fadeOut();
            
			ActiveEnabled = false;
            
			return true;
		}
		return false;
	}
}
