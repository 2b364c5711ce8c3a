using UnityEngine;

/// <summary>
/// Action to disable a named target
/// </summary>
public class Action_DisableTarget : GCAction
{
	/// path into the widget tree to find the target	
	private string targetID;
	
	/// constructor
	public Action_DisableTarget()
	{	
	}
	
	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		targetID = node.getAttribute("target");
	}
	
	/// run action
	public override void activate()
	{
		base.activate();

		// A comma means a list, and each listed target is disabled separately.
		if(targetID.Contains(","))
		{
			foreach(string w in GCTools.csvToStringList(targetID))
			{
				attemptToSetEnabled(w);
			}
		}
		else
		{
			attemptToSetEnabled(targetID);
		}
	}

	private void attemptToSetEnabled(string itemToEnable)
	{
		// A missing target is logged and skipped, so the other listed targets are still processed.
		if (scene.getWidgetByPath(itemToEnable) == null)
		{
			Debug.LogError("Couldn't find target '"+itemToEnable+"'");
		}else
		{
			scene.getWidgetByPath(itemToEnable).ActiveEnabled = false;
		}
	}
}
