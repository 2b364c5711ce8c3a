/// <summary>
/// Action to enable a named item
/// </summary>
public class Action_EnableSlidableItem : GCAction
{
	/// id of the widget to turn on
	public string widgetID;
	
	/// constructor
	public Action_EnableSlidableItem()
	{	
	}
	
	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		widgetID = node.getAttribute("widget");
	}
	
	/// run action
	public override void activate()
	{
		// The child on the game's current scene must be a SlidableItem. Both its enabled flag and
		// its sliding flag are turned on.
		base.activate();
		// get the widget by the widgetID and set its enabled flag to true
		((SlidableItem)Game.current.currentScene.getChild(widgetID)).ActiveEnabled = true;
		((SlidableItem)Game.current.currentScene.getChild(widgetID)).slidingEnabled = true;
	}
}
