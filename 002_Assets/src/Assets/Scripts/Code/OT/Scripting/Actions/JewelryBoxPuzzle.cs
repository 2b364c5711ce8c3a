/*
 * Groups JewelryBoxLock widgets found by id in the scene. Turning a lock also turns its linked
 * lock clockwise. When every lock sits at its unlocked index, the completion script plays once and
 * further turns are ignored. Randomize scrambles the locks with random turns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JewelryBoxPuzzle : GhostGameWidget
{
	private List<JewelryBoxLock> Locks = new List<JewelryBoxLock>();
	private bool Solved;
	private List<string> lockIDs = new List<string>();
	private string completionScript;

	public override void initFromXmlNode(GCXmlNode node) {
		base.initFromXmlNode(node);
		completionScript = node.getAttribute("script");
		foreach(GCXmlNode lockNode in node.getChildren("lock"))
		{
			lockIDs.Add(lockNode.getAttribute("id"));
		}
	}

	public override void postInit() {
		
		base.postInit();
		
		foreach(string id in lockIDs)
		{
			JewelryBoxLock lockWidget = this.scene.getChild(id) as JewelryBoxLock;
			if(lockWidget != null)
				Locks.Add(lockWidget);
		}
	}
	
	public JewelryBoxLock GetLock(string lockID)
	{
		foreach(JewelryBoxLock Lock in Locks)
		{
			if(Lock.id == lockID){
				return Lock;
			}
		}
		return null;}
	
	public void CycleLocks(string lockID, bool randomize)
	{
		if(Solved==false)
		{
			JewelryBoxLock thisLock = GetLock(lockID);
			// Both the lock id and its linked id must name registered locks, because GetLock
			// returns null for an unknown id.
			thisLock.CycleLock(true);
			JewelryBoxLock nextLock = GetLock(thisLock.linkedLockID);
			nextLock.CycleLock(true);
			// Scrambling passes randomize true, which skips the win check so a random turn never
			// plays the script.
			if(randomize==false)
			{
				if(CheckState()){
					Game.current.currentScene.playScript(completionScript);
					Solved=true;}
			}
		}
	}
	
	public bool CheckState()
	{
		int count = 0;
		foreach(JewelryBoxLock Lock in Locks)
		{
			
			if(Lock.index==Lock.unlockedIndex)
			{
				count++;
			}
		}
		// With no locks, count and Locks.Count are both 0, so this returns true.
		if(count==Locks.Count){
			return true;
		}
		return false;
	}
	
	public void Randomize(int num)
	{
		for(int i = 0; i<num; i++)
		{
			CycleLocks(Locks[GCTools.getRandomInt(0, Locks.Count)].id, true);
		}
		// If the scramble lands on the solved state, another num turns are applied.
		if(CheckState())
		{
			Randomize(num);
		}
	}
}
