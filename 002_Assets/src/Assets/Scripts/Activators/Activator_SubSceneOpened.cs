/*
 * Fires when the opened sub-scene's id matches the subscene attribute, or when any sub-scene opens
 * if that attribute is empty.
 */
using System;
using UnityEngine;

public class Activator_SubSceneOpened : Activator
{
	private string subSceneID = string.Empty;
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		
		subSceneID = node.getAttribute("subscene");
	}
	
	public override void subSceneOpened(SubScene subScene)
	{
		base.subSceneOpened(subScene);
		
		if (subScene.id == subSceneID ||
			 subSceneID == string.Empty)
		{
			activate();
		}
	}
}
