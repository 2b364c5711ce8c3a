/*
 * A slidable item that snaps to its destination once dragged past 80%, then disables itself and
 * runs its script.
 */
using UnityEngine;

/// <summary>
/// Slide click item to an endpoint.
/// </summary>

public class SlideClickItem : SlidableItem
{
	private string			scriptID;
	private Service_Scripting scripting = Service.get<Service_Scripting>();

	public SlideClickItem(){}

	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		scriptID		=	node.getAttribute("script");
	}

	public override void setTargetPosition(float value)
	{
		base.setTargetPosition(value);
		
		// Overrides the base assignment: 0.85 becomes 1.0, while 0.8 or less passes through
		// unchanged.
		if (value > 0.8f)
		{
			targetPosition = 1.0f;
		}
		else
		{
			targetPosition = value;
		}
	}

	public override void localUpdate(float deltaTime)
	{
		base.localUpdate(deltaTime);

		// This runs only once, because ActiveEnabled is cleared here. The drag lock, flag and
		// cursor are reset here because SlidableItem.mouseUp returns early on a disabled item.
		if (destination.getDistanceTo(location) <= 0.1 && ActiveEnabled)
		{
			location.copyFrom(destination);

			location = location;

			ActiveEnabled = false;

				scripting.runScript(scriptID);
				
				Main.instance.DragLocked = false;
				
				mouseDownFlag = false; 
				
				// set cursor back to normal
				cursorID = normalCursor;
		}
	}
}
