/*
 * Fires when itemFound gets an item whose id matches the item attribute, or any item when that
 * attribute is empty.
 */
using UnityEngine;

public class Activator_HiddenItemFound : Activator
{
	private string itemId;
		
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		
		itemId = node.getAttribute("item", string.Empty);
	}
	
	public void itemFound(FlourishableItem item)
	{
		if (itemId == string.Empty)
			activate();
		else
		{
			if (item.id == itemId)
				activate();
		}
	}
}
