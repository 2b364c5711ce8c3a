/*
 * Each run looks up a widget by its "widget" path and makes it visible, and the quiet variant runs
 * the same lookup and show.
 */
using UnityEngine;

/// <summary>
/// Action to open a pop up
/// </summary>
class Action_OpenPopup : GCAction
{
	public Action_OpenPopup()
	{
	}

	string widgetID = string.Empty;
	Widget popupWidget;
	
	/// run action
	public override void activate()
	{
		popupWidget = scene.getWidgetByPath(widgetID);
		popupWidget.visible = true;
	}

	public override void activateQuiet()
	{
		activate();
	}
	
	public override void postInit()
	{
		base.postInit();
	}
	
	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		widgetID = node.getAttribute("widget");
	}
}
