using UnityEngine;

public class Activator_SceneEntry : Activator
{
	private OneShot entryActivation = new OneShot();
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
	}
	
	/// <summary>
	/// base.localUpdate is not called here.
	/// </summary>
	public override void localUpdate(float deltaTime)
	{
		// Every activator gets its localUpdate called once before the 
		// scene fade in.  This means that activators that fire every frame 
		// (like these that watch for 1st update) would get activated once 
		// before the scene fade in.  To avoid this, only let a scene 
		// update once it's faded in.
		if (Game.current.sceneTransition != null && 
			Game.current.sceneTransition.CurrentMode <= Gui_SceneTransition.Mode.Done)
			return;		
		
		if (entryActivation.trigger())
		{
			activate();
		}
	}
}
