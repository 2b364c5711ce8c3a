/// <summary>
/// Action to close the current subscene
/// </summary>
public class Action_CloseCurrentSubscene : GCAction
{
	/// constructor
	public Action_CloseCurrentSubscene()
	{
	}

	/// run action
	public override void activate()
	{
		base.activate();
		// Acts on the game's current scene, not on the scene this action was initialized with.
		Game.current.currentScene.closeCurrentSubscene();
	}

}
