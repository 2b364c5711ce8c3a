/*
 * Reads an item id from the "item" attribute and, when run, tells the current profile's inventory
 * to clear that item as one to find.
 */
using UnityEngine;

public class Action_ClearItemToFind : GCAction
{
	private string itemID;

	/// constructor
	public Action_ClearItemToFind()
	{
	}

	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		itemID = node.getAttribute("item");
	}

	/// run action
	public override void activate()
	{
		base.activate();
		myProfileManager.currentProfile.inventory.clearItemToFind(itemID);
	}
}
