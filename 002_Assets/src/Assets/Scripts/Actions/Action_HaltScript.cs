/// <summary>
/// Action to halt a script on the current scene
/// </summary>
public class Action_HaltScript : GCAction
{
	/// id of the script to halt
	private string scriptID;

	/// constructor
	public Action_HaltScript()
	{
	}

	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		scriptID = node.getAttribute("script");
	}

	/// run action
	public override void activate()
	{
		base.activate();
		// Halts the script named by the "script" attribute on this action's own scene.
		scene.haltScript(scriptID);
	}
}
