/*
 * Fires only when the clicked inventory item's id equals the item attribute read at set-up.
 */
using UnityEngine;



public class Activator_InventoryItemClicked : Activator
{
	private string itemID;
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
			
		itemID = node.getAttribute("item");
	}
	
	public override void inventoryItemClicked(string id)
	{
		if (id == itemID)
		{
			activate();
		}
	}
}
