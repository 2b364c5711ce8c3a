/*
 * Stops all music on activation. It uses cutAll when cutout is true and stopAll otherwise; cutout
 * defaults to false.
 */
using UnityEngine;

public class Action_StopMusic : GCAction 
{   
	private bool cutOut;
	
	public override void initialize(Scene scene, GCXmlNode node) 
	{ 					
		base.initialize(scene, node);
		cutOut = GCTools.stringToBool(node.getAttribute("cutout"),false);
	} 

	public override void activate()
	{
		base.activate();
		if (cutOut)
		{
			MusicSound.cutAll();
		}
		else
		{
			MusicSound.stopAll();
		}
	}
}
