using System.Collections.Generic;

public class Action_FadeInWidget : GCAction
{
	/// path into the widget tree to find the target
	private List<string> widgetID = new List<string>();

	/// constructor
	public Action_FadeInWidget()
	{
	}

	/// run action
	public override void activate()
	{
		foreach (string id in widgetID)
		{
			FadingWidget widget = (FadingWidget)(scene.getWidgetByPath(id));
			widget.fadeIn();
		}
	}

	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		// Holds one path or a comma list. Each entry must be a FadingWidget and is faded in, in
		// list order.
		widgetID = GCTools.csvToStringList(node.getAttribute("widget"));
	}
}
