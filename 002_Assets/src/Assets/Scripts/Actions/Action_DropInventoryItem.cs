/// <summary>
/// Action to drop stuff from the inventory
/// </summary>
class Action_DropInventoryItem : GCAction
{
	public Action_DropInventoryItem()
	{
	}

	string item = string.Empty;
	
	/// run action
	public override void activate()
	{
		myProfileManager.currentProfile.inventory.drop(item);
		// The GUI manager's dragger is emptied after the inventory drop.
		Game.current.guiManager.emptyDragger();
	}
	
	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		item = node.getAttribute("item");
	}
}
