/*
 * Reads a sub-scene id and a lock flag from XML. When activated, it has the game's current scene
 * open that sub-scene.
 */
using UnityEngine;

public class Action_OpenSubScene : GCAction
{
	private string ssID;
	private bool locked;

	public override void activate()
	{
		Game.current.currentScene.openSubScene(ssID, locked);
	}

	public override void initialize(Scene scene, GCXmlNode node)
	{
		ssID = node.getAttribute("subscene");
		// The locked attribute defaults to false when it is absent.
		locked = GCTools.stringToBool(node.getAttribute("locked", "false"));
		
	}
}
