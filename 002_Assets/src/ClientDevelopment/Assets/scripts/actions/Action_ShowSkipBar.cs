/*
 * Starts the hint service's skip-puzzle bar at a location read from XML. It passes along a
 * follow-up script and an optional purchasable item.
 */
using UnityEngine;

public class Action_ShowSkipBar : GCAction
{
	private string scriptID;
	private Point2D barLocation;
	private InventoryItem itemForPurchase;
	private Service_Hint hints = Service.get<Service_Hint>();


	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		barLocation = GCTools.csvToPoint(node.getAttribute("bar_location"));
		scriptID = node.getAttribute("script");
		// The item is looked up on the profile that is current at initialization. Without the
		// attribute, the item stays null and null is passed on.
		if (node.hasAttribute("item_for_purchase"))
		{
			this.itemForPurchase = myProfileManager.currentProfile.getItem(node.getAttribute("item_for_purchase"));
		}
	}

	public override void activate()
	{
		base.activate();
		hints.startSkipPuzzle(barLocation, scriptID, itemForPurchase);
	}
}
