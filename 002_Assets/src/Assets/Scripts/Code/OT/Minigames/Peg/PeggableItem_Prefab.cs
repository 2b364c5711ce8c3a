/*
 * A PeggableItem whose mouse-up sends a piece dropped away from any peg back to its start. It also
 * restores the piece's depth and flags a sprite refresh.
 */
using UnityEngine;

public class PeggableItem_Prefab : PeggableItem
{
	public override void initFromXmlNode(GCXmlNode node)
    {
		base.initFromXmlNode(node);
	}
	
	public override void postInit()
    {
		base.postInit();
	}
	
	public override void localUpdate(float deltaTime)
	{
		base.localUpdate(deltaTime);
	}
	public override void mouseUp(Point2D mouseLoc)
    {
		if(dragging)
		{
			if(tempPeg == null)
			{
				ResetPosition();
			}
	
			bTexChanged = true;
			depth = baseDepth;
		}
		
		base.mouseUp(mouseLoc);
	}
}
