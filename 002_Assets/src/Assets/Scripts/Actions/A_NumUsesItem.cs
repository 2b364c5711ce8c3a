using UnityEngine;

/// <summary>
/// Action to set num uses on give items
/// </summary>
public class Action_SetNumUses : GCAction
{
	/// item to give
	private string itemID;
	private int num;

	public Action_SetNumUses()
	{
	}
	
	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		itemID = node.getAttribute("item");
		num = GCTools.stringToInt(node.getAttribute("num"));
	}
	
	/// run action
	public override void activate()
	{
		base.activate();
		// A comma in the item attribute means a list, and every listed item gets the same use
		// count.
		if(itemID.Contains(","))
		{
			foreach(string item in GCTools.csvToStringList(itemID))
			{
				myProfileManager.currentProfile.inventory.SetNumUses(item, num);
			}
		}
		else
		{
			myProfileManager.currentProfile.inventory.SetNumUses(itemID, num);
		}
	}
}
