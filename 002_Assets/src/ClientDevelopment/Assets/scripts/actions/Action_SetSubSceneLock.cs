/*
 * On activation, sets the lock state of a named sub-scene in the game's current scene. It does
 * nothing when there is no current game or scene.
 */
using UnityEngine;

public class Action_SetSubSceneLock : GCAction
{
	private string ssID;
	private bool locked;

	public override void activate()
	{
		if (Game.current != null && Game.current.currentScene != null)
		{
			Game.current.currentScene.setSubSceneLock(ssID, locked);
		}
	}

	public override void initialize(Scene scene, GCXmlNode node)
	{
		ssID = node.getAttribute("subscene");
		// The locked attribute defaults to false when it is absent.
		locked = GCTools.stringToBool(node.getAttribute("locked", "false"));
		
	}
}
