/*
 * Each run looks up a widget by the path in the "widget" attribute and asks it, as an
 * A2B_Workspace, to check for a winner.
 */
using UnityEngine;

public class Action_CheckWireWinner : GCAction
{
	private string _widgetId = string.Empty;

	/// constructor
	public Action_CheckWireWinner()
	{
	}

	/// run action
	public override void activate()
	{
		var _workspace = (A2B_Workspace)scene.getWidgetByPath(_widgetId);

		_workspace.checkWinner();
	}

	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		_widgetId = node.getAttribute("widget");
	}
}
