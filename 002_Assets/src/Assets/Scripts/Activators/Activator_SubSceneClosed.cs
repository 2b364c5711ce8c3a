/*
 * Fires when the closed sub-scene's id matches the subscene attribute, or when any sub-scene
 * closes if that attribute is empty.
 */
using UnityEngine;

public class Activator_SubSceneClosed : Activator
{
	private string subSceneID = string.Empty;
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		
		subSceneID = node.getAttribute("subscene");
	}
	
	public override void subSceneClosed(SubScene subScene)
	{
		base.subSceneClosed(subScene);
		
		if (subScene.id == subSceneID ||
			 subSceneID == string.Empty)
		{
			activate();
		}
	}
}
