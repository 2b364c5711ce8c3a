/*
 * Calls activate whenever the OneShot reports a trigger; being forced to single use, it fires at
 * most once.
 */
using UnityEngine;

public class Activator_GuiEntry : Activator
{
	private OneShot entryActivation = new OneShot();
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		
		singleUse = true;	//declare onSceneEntry to only activate once
	}
	
	public override void localUpdate(float deltaTime)
	{
		
		if (entryActivation.trigger())
		{
			activate();
		}
	}
}
