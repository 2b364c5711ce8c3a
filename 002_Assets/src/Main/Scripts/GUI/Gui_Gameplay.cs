/*
 * Gameplay UI holding atlas references and forwarding pan lock requests to the current scene.
 */
using UnityEngine;

public class Gui_Gameplay : Gui
{
	public UIAtlas Atlas;
	public UIAtlas InventoryAtlas;

	public void setPanLock(bool locked)
	{
		if(locked)
		{
			Game.current.currentScene.lockPan();
		}
		else
		{
			Game.current.currentScene.unlockPan();
		}
	}
}
