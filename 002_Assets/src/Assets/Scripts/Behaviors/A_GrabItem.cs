/// <summary>
/// Action to grab the InventoryItem in the cursor.
/// right now it just calls HiddenItem with the ID
/// </summary>
public class Action_GrabItem : GCAction
{
	private string widgetID = string.Empty;

	/// constructor
	public Action_GrabItem()
	{
	}

	/// run action
	public override void activate()
	{
		HiddenItem itemToGrab = (HiddenItem)scene.getWidgetByPath(widgetID);
		// If the widget path finds nothing, there is nothing to grab and the action does nothing.
		if(itemToGrab != null)
		{
			itemToGrab.startGrab();
		}
	}
	
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		widgetID = node.getAttribute("widget");
	}
}
