using UnityEngine;

/// <summary>
/// Action to give the player items
/// </summary>
public class Action_GiveItem : GCAction
{
	/// item to give
	private string itemID;
	private bool forceGive;

	public Action_GiveItem()
	{
	}
	
	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		itemID = node.getAttribute("item");
		forceGive = GCTools.stringToBool(node.getAttribute("force_give", "false"));
	}
	
	/// run action
	public override void activate()
	{
		base.activate();
		if(itemID.Contains(","))
		{
			foreach(string item in GCTools.csvToStringList(itemID))
			{
				attemptToGive(item);
			}
		}
		else
		{
			attemptToGive(itemID);
		}
	}

	private void attemptToGive(string itemToGive)
	{
		//	check if it's a powerup or material. we dont use ItemToGive for these.
		InventoryItem item = myProfileManager.currentProfile.inventory.getItemByName(itemToGive);
		// Names that are not in the inventory are ignored without any log.
		if (item != null)
		{
			// Power-ups and materials go to their own inventory stores. Only other items go
			// through itemGrabbed.
			if(item.IsPowerUp)
			{
				 myProfileManager.currentProfile.inventory.AddPowerup(item.ItemClass);
			}
			else
			if(item.IsMaterial)
			{
		        myProfileManager.currentProfile.inventory.AddMaterial(item);
			}
			else
			{
				// force_give is passed negated as the second argument, so its default of false
				// passes true.
				myProfileManager.currentProfile.inventory.itemGrabbed(itemToGive, !forceGive, false);
			}
		}
	}
}
