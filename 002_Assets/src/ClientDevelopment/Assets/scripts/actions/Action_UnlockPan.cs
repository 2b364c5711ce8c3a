/*
 * Unlocks panning on the game's current scene whenever it is activated.
 */
using UnityEngine;

public class Action_UnlockPan : GCAction
{
	public override void activate()
	{
		Game.current.currentScene.unlockPan();
	}
}
