/*
 * Opens or closes a Valve widget found by path, according to should_open, which defaults to true.
 */
using UnityEngine;

public class Action_UseValve : GCAction
{
	private string valveID;
	private bool shouldOpen;

	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		valveID = node.getAttribute("target");
		shouldOpen = GCTools.stringToBool(node.getAttribute("should_open"), true);
	}

	public override void activate()
	{
		base.activate();
		Widget tempValve = scene.getWidgetByPath(valveID);
		if (tempValve != null)
		{
			// A widget that is found but is not a Valve is ignored without logging, while a
			// missing path is logged.
			if (tempValve is Valve)
			{
				if (shouldOpen)
				{
					((Valve)tempValve).Open();
				}
				else
				{
					((Valve)tempValve).Close();
				}
			}
		}
		else
		{
			Debug.Log("Could not find valve '" + valveID + "'");
		}
	}
}
