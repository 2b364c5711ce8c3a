/// <summary>
/// Action to change a widgets texture
/// </summary>
public class Action_ChangeWidgetTexture : GCAction
{
	/// path into the widget tree to find the target
	private string widgetID;
	
	/// texture to apply
	private string textureID;
	
	/// constructor
	public Action_ChangeWidgetTexture()
	{	
	}
	
	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		widgetID = node.getAttribute("widget");
		textureID = node.getAttribute("texture");
	}
	
	/// run action
	public override void activate()
	{
		base.activate();
		// The texture id is relative to data/images/. For example, "bg/door" loads
		// "data/images/bg/door".
		scene.getWidgetByPath(widgetID).setTexture(TextureManager.loadTexture("data/images/"+textureID));
	}
}
