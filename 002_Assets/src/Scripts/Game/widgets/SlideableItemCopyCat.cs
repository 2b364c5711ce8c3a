using UnityEngine;

/// <summary>
/// Slidable item copy cat.
/// 
/// Intended to be like little shadows for other slidables, to provide multiple copies of a thing, as much as positions
/// </summary>

public class SlideableItemCopyCat : SlidableItem
{
	private string		itemToCopyID;
	private SlidableItem	itemToCopy;
	
	public SlideableItemCopyCat() {}
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		
		itemToCopyID = node.getAttribute("item_to_copy");
		
		// The empty cursor ID goes with mouseDown always returning false: copies never take input.
		cursorID = string.Empty;
	}
	
	public override void localUpdate(float deltaTime)
	{
		base.localUpdate(deltaTime);
		
		// The source is looked up by path every frame. If it isn't found, this copy stays where it
		// is.
		itemToCopy = (SlidableItem)scene.getWidgetByPath(itemToCopyID);
		
		if (itemToCopy != null)
		{
			targetPosition = positionOnLine = itemToCopy.getSlidePosition();
		}
	}
	
	public override bool mouseDown(Point2D mouseLoc)
	{
		return false;
	}
	
	public override void mouseMove(Point2D location)
	{
		
	}
}
