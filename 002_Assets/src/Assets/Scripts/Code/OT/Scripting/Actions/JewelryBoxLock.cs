/*
 * A rotating lock with one sprite per XML state node. CycleLock steps the current index forward or
 * back with wraparound, and localUpdate applies the matching sprite on its next run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JewelryBoxLock : GhostGameWidget
{
	private List<string> textureStrings = new List<string>();
	public int index;
	private bool indexChanged = false;
	public int unlockedIndex;
	public string linkedLockID;

	public override void initFromXmlNode(GCXmlNode node) {
		base.initFromXmlNode(node);
		this.index = GCTools.stringToInt(node.getAttribute("CurrentState"));
		this.indexChanged = true;
		this.linkedLockID = node.getAttribute("LinkedLock");
		this.unlockedIndex = GCTools.stringToInt(node.getAttribute("UnlockedState"));
		foreach(GCXmlNode stateNode in node.getChildren("state"))
		{
			textureStrings.Add(GCTools.getSpriteNameFromTextureName(stateNode.getAttribute("texture")));
		}
		
		
	}
	
	/// <summary>
	/// Wraparound example: with 4 states, index 3 moving clockwise becomes 0, and 0 moving
	/// counterclockwise becomes 3.
	/// </summary>
	public void CycleLock(bool clockwise)
	{
		if(clockwise){
			this.index++;}
		else
		{this.index--;}
		
		
		if(index>=textureStrings.Count){
			index=0;
		}
		if(index<0)
		{
			index=textureStrings.Count-1;
		}
		indexChanged = true;
	}
	
	public override void localUpdate(float deltaTime) {
		base.localUpdate(deltaTime);
		if(this.indexChanged){
			// Needs at least one state node, because the index is used directly to pick a sprite.
			this.setSprite(textureStrings[index]);
			this.indexChanged = false;
		}
		
		
	}
}
