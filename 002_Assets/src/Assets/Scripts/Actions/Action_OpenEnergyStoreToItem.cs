using UnityEngine;

/// <summary>
/// Action to open to particular item
/// </summary>
public class Action_OpenEnergyStoreToItem : GCAction
{
	/// item to highlight
	private string itemID;

	public Action_OpenEnergyStoreToItem()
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
		// The "energy_menu" gui is expected to be a Gui_ShopWindow. It opens showing the item from
		// the "item" attribute.
		Gui_ShopWindow guiWindow = (Gui_ShopWindow)GuiManager.current.getGui("energy_menu");
		guiWindow.openToItem(itemID);
	}
}
