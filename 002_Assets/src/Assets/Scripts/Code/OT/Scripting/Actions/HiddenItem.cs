/*
 * A clickable hidden object. When it is clicked and canBeGrabbed allows it, it plays a found
 * sound, flourishes, runs its child actions and scripts, completes its objective, and then sweeps
 * off screen. The sweep's completion hides it, records the grab in the current profile's
 * inventory, and logs an analytics event. postInit hides the object if its inventory item should
 * not be in the scene. The finalization handler completes an unfinished grab at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HiddenItem : FlourishableItem
{
	public InventoryItem invBinding;
	public bool grabStarted = false;
	public bool grabComplete = false;
	public string objectiveName;
	public List<GCAction> actions = new List<GCAction>();
	protected string script;
	protected string globalScript;
	/// <summary>
	/// Services are fetched when the object is constructed, before initFromXmlNode runs.
	/// </summary>
	protected Service_Scripting scriptService = Service.get<Service_Scripting>();
	protected Service_GlobalScripting globalScriptService = Service.get<Service_GlobalScripting>();
	protected Service_Finalization finalization = Service.get<Service_Finalization>();

	public override void initFromXmlNode(GCXmlNode node)
	{	
		this.isClickable = true;
		base.initFromXmlNode(node);
		
		foreach (GCXmlNode actionNode in node.getChildren("action"))
		{			
			this.actions.Add(GCAction.instantiate(this.scene, actionNode));
		}

		script = node.getAttribute("script", String.Empty);
		globalScript = node.getAttribute("globalScript", String.Empty);
		objectiveName = node.getAttribute("objective", String.Empty);
		if(String.IsNullOrEmpty(objectiveName))
		{
			// Without an objective attribute, the item's own id is used as the objective name.
			objectiveName=id;
		}

		invBinding = myProfileManager.currentProfile.getItem(this.id);
		
		finalization.onFinalize += finalize;
	}
	
	private void finalize()
	{
		// A grab that has started but not finished stops its tween and completes at once, so the
		// item still reaches the inventory.
		if(grabStarted && !grabComplete)
		{
			cancelMovement();
			sweepComplete(null);
		}
	}

	public override void delTree()
	{
		base.delTree();
	}

	public override void postInit()
	{
		base.postInit();
				
		if(invBinding!=null)
		{
			if(!invBinding.shouldBeInScene())
			{
				visible = false;
			}
		}
	}

	public override void cleanup()
	{
		base.cleanup();
	}
	
	public override void flourishComplete(UITweener tween)
	{
		// Sweeps to world y -512 at the current z, converted into the parent's local space, over
		// 0.5 seconds.
		sweep(this.transform.parent.InverseTransformPoint(new Vector3(0,-512,this.transform.position.z)), 0.5f);
	}

	public override void sweepComplete(UITweener tween)
	{		
		this.grabComplete = true;
		this.visible = false;
		bool result = myProfileManager.currentProfile.inventory.itemGrabbed(this.id, true, false);
		if (!result)
		{
			UnityEngine.Debug.LogWarning("Item '"+this.id+"' picked up but inventory refused");
		}
		Service_Loot.LootResult loot = new Service_Loot.LootResult();
		// The analytics event reports one unit of this item.
		loot.Items.Add(myProfileManager.currentProfile.getItem(this.id),1);
		Analytics.ItemCollectEvent(loot, this.id+"_found");
	}

	public override bool mouseDown(Point2D mouseLoc)
	{
		if (this.canBeGrabbed())
		{
			// The grab starts only if the base class also accepts the click.
			if (base.mouseDown(mouseLoc))
			{
				startGrab();
				return true;
			}
		}
		return false;
	}

	protected virtual bool canBeGrabbed()
	{
		return !this.grabStarted && myProfileManager.currentProfile.inventory.verifyItemWillBeGrabbed(this.id);
	}

	public void startGrab()
	{
		playFoundSound();
		
		this.depth = 1;
		this.flourish(1f);
		
		foreach (GCAction action in actions)
		{
			action.activate();
		}

		// Setting this flag makes canBeGrabbed refuse any second grab.
		this.grabStarted = true;

		if(this.script!=String.Empty)
		{
			this.scriptService.runScript(this.script);
		}
		if(this.globalScript!=String.Empty)
		{
			this.globalScriptService.runScript(this.globalScript);
		}
		if(this.objectiveName!=String.Empty)
		{
			myProfileManager.currentProfile.objectives.complete(objectiveName);
		}
	}

	public override void localUpdate(float deltaTime)
	{
		base.localUpdate(deltaTime);
		// The debug clickbox shows only while the item is still active, visible and not yet
		// grabbed.
		this.debugClickbox = !this.grabStarted && this.ActiveEnabled && this.visible;
	}
}
