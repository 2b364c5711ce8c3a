using UnityEngine;
// A2B_Point: puzzle pivot point
// This class is intended to be a child of A2B_Container which is the widget to be
// rotated based on the location of the two pivot point sister pegs. 

class A2B_Point : PeggableItem 
{
	public A2B_Point sisterPeg;
	
	public string openClampSprite;
	public string closeClampSprite;
	
	public A2B_Point() {}
	
	// initFromXmlNode:
	// initialize from XML node
	public override void initFromXmlNode(GCXmlNode node)
	{
		dragEnable = true;
		base.initFromXmlNode(node);
		if(!string.IsNullOrEmpty(node.getAttribute("texture_grab")))
		{
			openClampSprite = GCTools.getSpriteNameFromTextureName(node.getAttribute("texture_grab"));
		}
		
		// The closed sprite is the one loaded from XML, so closing the clamp restores the initial
		// look.
		closeClampSprite = spriteID;
	}
	
	public override void postInit()
	{
		base.postInit();
		// Snap first, so that the recorded original location is the snapped spot a reset returns
		// to.
		snapToPeg();
		
		//Before we start dragging, what is our original location, always return to this location if on no peg
		originalLocation = location.copy();
	}

	public override string getMouseCursor(Point2D location)
	{
		//Only trigger the callback when you're hovering over me and I have the ability to be dragged

		if(visible && dragEnable)
		{
			if(isBeingDragged)
				// If we're under a dragged state then we're grabbed
				return "grab";
			else
				return base.getMouseCursor(location);
		}
		
		// A hidden or non-draggable point asks for no cursor.
		return string.Empty;
	}
	
	public override void startDrag(Point2D mouseLoc)
	{
		base.startDrag(mouseLoc);
		openClamp();
	}
	
	public override void release()
	{
		base.release();
		// Whether it is correct or not, we reset it and check if we won
		A2B_Workspace.wasChecked = false;
		closeClamp();
	}
	
	public void openClamp()
	{
		// Without texture_grab, the sprite stays unchanged while dragging.
		if(!string.IsNullOrEmpty(openClampSprite))
		{
			setSprite(openClampSprite);
		}
	}
	
	public void closeClamp()
	{
		if(!string.IsNullOrEmpty(closeClampSprite))
		{
			setSprite(closeClampSprite);
		}
	}
}
