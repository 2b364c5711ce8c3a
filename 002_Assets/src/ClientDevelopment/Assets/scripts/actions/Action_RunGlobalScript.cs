/*
 * Runs a named script through the global scripting service, fetched when the instance is created.
 * The script runs either unconditionally or only when the conditional expression from XML
 * evaluates true.
 */
using UnityEngine;

public class Action_RunGlobalScript : GCAction
{
	private string scriptID;
	private string conditional;
	private Service_GlobalScripting globalScriptService = Service.get<Service_GlobalScripting>();
	
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		scriptID = node.getAttribute("script");
		conditional = node.getAttribute("conditional");

	}
	
	public override void activate()
	{
		base.activate();
		
		// A null or empty conditional means there is no gate, so the script always runs.
		if (!string.IsNullOrEmpty(conditional))
		{
			if (GCTools.checkConditional(conditional))
			{
				globalScriptService.runScript(scriptID);
			}
		}
		else
		{
			globalScriptService.runScript(scriptID);
		}
	}
}
