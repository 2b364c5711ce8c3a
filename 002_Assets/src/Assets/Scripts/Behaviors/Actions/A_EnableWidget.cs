using UnityEngine;

/// <summary>
/// Action to enable a named item
/// </summary>
public class Action_EnableWidget : GCAction
{
	/// path into the widget tree to find the target
	private string widgetID;
	
	/// constructor
	public Action_EnableWidget()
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
		base.activate();
		// Each comma-separated widget path is enabled in turn.
		if(widgetID.Contains(","))
		{
			foreach(string w in GCTools.csvToStringList(widgetID))
			{
				attemptToSetEnabled(w);
			}
		}
		else
		{
			attemptToSetEnabled(widgetID);
		}
	}
	
	private void attemptToSetEnabled(string itemToEnable)
	{
		// Targets must be GhostGameWidgets. A missing path is logged and skipped without stopping
		// the others.
		if ((GhostGameWidget)scene.getWidgetByPath(itemToEnable) == null)
		{
			Debug.LogError("Couldn't find target '"+itemToEnable+"'");
		}else
		{
			((GhostGameWidget)scene.getWidgetByPath(itemToEnable)).ActiveEnabled = true;
		}
	}
}
