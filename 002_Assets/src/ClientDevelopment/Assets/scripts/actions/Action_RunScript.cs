/*
 * Plays a scene script on activation. When a conditional attribute is set, the script plays only
 * if GCTools judges that condition true.
 */
using UnityEngine;

public class Action_RunScript : GCAction
{
	private string scriptID;
	private string conditional;
	
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		scriptID = node.getAttribute("script");
		conditional = node.getAttribute("conditional");

	}
	
	public override void activate()
	{
		base.activate();
		
		if (!string.IsNullOrEmpty(conditional))
		{
			if (GCTools.checkConditional(conditional))
			{
				scene.playScript(scriptID);
			}
		}
		else
		{
			scene.playScript(scriptID);
		}
	}
}
