/*
 * Acts as a mouse-approach activator, but reacts to mouse movement only while the inventory item
 * named by the item attribute is the one being dragged.
 */
using UnityEngine;

public class Activator_MouseApproachWhenToolActive : Activator_MouseApproach
{
	private InventoryItem item;
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		
		string itemName = node.getAttribute("item");
		item = myProfileManager.currentProfile.inventory.getItemByName(itemName);
	}
	
	public override void mouseMove(Point2D location)
	{
		if (ActiveEnabled && item == Gui_Dragger.instance.Item)
			base.mouseMove(location);
	}
}
