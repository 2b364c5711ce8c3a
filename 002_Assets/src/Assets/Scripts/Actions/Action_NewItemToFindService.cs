/*
 * Turns one item name or a comma-separated list into a batch of items to find, filtering each
 * through the current inventory before handing the batch over in one call.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Action to set new items to find through the inventory
/// </summary>
public class Action_NewItemToFind : GCAction
{
	private string itemID;
	private bool forceGrab;

	public Action_NewItemToFind() : base()
	{	
	}

	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		itemID = node.getAttribute("item");
		// When "force_grab" is true, items already marked NO_LONGER_NEEDED are still accepted.
		forceGrab = GCTools.stringToBool(node.getAttribute("force_grab", "false"));
	}

	public override void activate()
	{
		base.activate();
		List<InventoryItem> activeObjects = new List<InventoryItem>();
		if(itemID.Contains(","))
		{
			foreach(string item in GCTools.csvToStringList(itemID))
			{	
				InventoryItem newItem = myProfileManager.currentProfile.inventory.getItemByName(item);
				// An item is skipped when it is unknown, already TO_BE_FOUND or IN_HAND; for
				// example, "a,b" with a in hand passes only b.
				if (newItem != null && newItem.Status != ItemStatus.TO_BE_FOUND && newItem.Status != ItemStatus.IN_HAND)
				{
					if (forceGrab || newItem.Status != ItemStatus.NO_LONGER_NEEDED)
					{
						activeObjects.Add(newItem);
					}
				}
			}
		}
		else
		{
			InventoryItem newItem = myProfileManager.currentProfile.inventory.getItemByName(itemID);
			if (newItem != null && newItem.Status != ItemStatus.TO_BE_FOUND && newItem.Status != ItemStatus.IN_HAND)
			{
				if (forceGrab || newItem.Status != ItemStatus.NO_LONGER_NEEDED)
				{
					activeObjects.Add(newItem);
				}
			}
		}

		// An empty batch makes no inventory call at all.
		if(activeObjects.Count > 0)
		{
			myProfileManager.currentProfile.inventory.newItemsToFind(activeObjects);
		}
	}
}
