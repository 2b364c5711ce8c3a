/// <summary>
/// Action to lock out moving the scene
/// </summary>
public class Action_LockPan : GCAction
{
	/// constructor
	public Action_LockPan()
	{
	}

	/// run action
	public override void activate()
	{
		// Acts on the game's current scene, which need not be this action's own scene.
		Game.current.currentScene.lockPan();
	}
}
