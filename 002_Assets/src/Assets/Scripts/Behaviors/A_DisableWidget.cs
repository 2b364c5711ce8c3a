using UnityEngine;

/// <summary>
/// Action to disable a named widget
/// </summary>
public class Action_DisableWidget : GCAction
{
	/// path into the widget tree to find the target
	private string widgetID;
	
	/// constructor
	public Action_DisableWidget()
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
		// Each comma-separated widget path is disabled in turn.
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
			((GhostGameWidget)scene.getWidgetByPath(itemToEnable)).ActiveEnabled = false;
		}
	}
}
