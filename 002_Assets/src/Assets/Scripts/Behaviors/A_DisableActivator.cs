/// <summary>
/// Action to disable a named activator
/// </summary>
public class Action_DisableActivator : GCAction
{
	/// id of the activator in the scene
	private string activatorID = string.Empty;
	
	/// constructor
	public Action_DisableActivator()
	{	
	}
	
	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		activatorID = node.getAttribute("activator");
	}
	
	/// run action
	public override void activate()
	{
		base.activate();
		scene.getChild(activatorID).ActiveEnabled = false;
	}
	
	/// run action without a sound cue
	public override void activateQuiet()
	{
		// Quiet activation clears ActiveEnabled the same way, but calls base.activateQuiet instead
		// of base.activate.
		base.activateQuiet();
		scene.getChild(activatorID).ActiveEnabled = false;
	}
}
