/*
 * Each activator is a scene widget built from an XML node that, when triggered, checks whether it
 * may fire and then runs a scene script, a global script and its action list. getActivatorByType
 * maps a type string to a new instance of one of the subclasses, which hook into events or
 * per-frame updates and call activate. Set-up runs through initFromXmlNode, then postInit, and
 * cleanup clears the action list and both condition sets. The activated flag is saved and, after a
 * state restore, postApplyState replays the actions quietly.
 */
using UnityEngine;
using System.Collections.Generic;

public class Activator : GhostGameWidget 
{
	public bool singleUse;
	
	public ActionList actionList;
	
	public string scriptID;
	public string globalScriptID;
	/// <summary>
	/// getSaveDataProperties names this property by the string "HasBeenActivated", so the two must
	/// stay in step for the flag to be saved and restored.
	/// </summary>
	public bool HasBeenActivated { get { return hasBeenActivated; } set { hasBeenActivated = value; } }
	public ConditionalSet conditionals = new ConditionalSet();
	public SwitchCaseSet switchCase = new SwitchCaseSet();
	
	private static Service_Variables variables = Service.get<Service_Variables>();
	
	private bool hasBeenActivated;
	
	public virtual void subSceneClosed(SubScene subScene) { }
	public virtual void subSceneOpened(SubScene subScene) { }
	public virtual void sceneTransition(string newSceneID) { }
	public virtual void inventoryItemClicked(string id) { }
	public virtual void sendMessage(ActivatorMessage message) { }
	
	
	public override void initFromXmlNode(GCXmlNode node)
	{	
		// Set up the base widget first
		base.initFromXmlNode(node);
		
		// A missing single_use attribute means the activator can fire again and again.
		singleUse 		= GCTools.stringToBool(node.getAttribute("single_use"), false);
		scriptID		= node.getAttribute("script");
		globalScriptID  = node.getAttribute("global_script");
		
		// Actions and Conditionals
		conditionals.init(node);
		switchCase.init(node);
		
		// this should always come after the conditional setup
		actionList = new ActionList(node, scene);
	}
	
	/// <summary>
	/// An unknown type string logs an error and returns null, so callers must handle a null result.
	/// </summary>
	public static Activator getActivatorByType(string type)
	{
		Activator ret = null;
		
		switch (type)
		{
			// Default
			case "Activator": 						 ret = new Activator();						break;
			
			// Subclasses
			case "Activator_ConditionalCheck": 		 ret = new Activator_ConditionalCheck();		break;
			case "Activator_ConversationEnded": 	 ret = new Activator_ConversationEnded();	break;
			case "Activator_GuiEntry": 				 ret = new Activator_GuiEntry();				break;
			case "Activator_HiddenItemFound": 		 ret = new Activator_HiddenItemFound();		break;
			case "Activator_HintUsed": 				 ret = new Activator_HintUsed(); 			break;
			case "Activator_InventoryItemClicked": 	 ret = new Activator_InventoryItemClicked(); break;
			case "Activator_MouseApproach":			 ret = new Activator_MouseApproach();		break;
			case "Activator_MouseApproachWhenToolActive":   ret = new Activator_MouseApproachWhenToolActive();		break;
			case "Activator_MouseDown": 			 ret = new Activator_MouseDown();				break;
			case "Activator_Pan":					 ret = new Activator_Pan();						break;
			case "Activator_PuzzleCompleted": 		 ret = new Activator_PuzzleCompleted();			break;
			case "Activator_RandomTimer": 			 ret = new Activator_RandomTimer();				break;
			case "Activator_SceneEntry": 			 ret = new Activator_SceneEntry();				break;
			case "Activator_SceneTransition": 		 ret = new Activator_SceneTransition();			break;
			case "Activator_ServiceActivated": 		 ret = new Activator_ServiceActivated();		break;
			case "Activator_SimpleTimer": 			 ret = new Activator_SimpleTimer();				break;
			case "Activator_SubSceneClosed": 		 ret = new Activator_SubSceneClosed();			break;
			case "Activator_SubSceneOpened": 		 ret = new Activator_SubSceneOpened();			break;
		}
		
		if(ret == null)
			Debug.LogError("Failed to create instance of activator '" + type + "'");
		
		return ret;
	}
	
	public override void cleanup()
	{
		base.cleanup();
		
		actionList.Clear();
		conditionals.Clear();
		switchCase.Clear();
	}
	
	public override void postInit()
	{
		base.postInit();
		
		actionList.postInit();
	}
	
	/// <summary>
	/// Marks the activator as fired and lets the action list apply itself quietly, without running
	/// scripts or checking conditions; postApplyState uses it to restore a fired state.
	/// </summary>
	protected void activateQuiet()
	{
		hasBeenActivated = true;
		
		actionList.activateQuiet();
	}
	
	/// <summary>
	/// The checks run in order: disabled, then already fired while single use, then switch cases,
	/// then conditionals. switchCase.check runs on every call that gets past the first two checks,
	/// even when the conditionals then fail.
	/// </summary>
	protected bool validateActivation()
	{
		if (ActiveEnabled == false)
			return false;
		
		if (hasBeenActivated == true && singleUse)
			return false;
		
		switchCase.check();
		
		if (conditionals.check() == false)
			return false;
		
		return true;
	}
	
	protected virtual bool activate()
	{
		if (validateActivation())
		{
			hasBeenActivated = true;
			
			// Disabling a single-use activator also makes later calls fail the first check in
			// validateActivation.
			if (singleUse == true)
			{
				ActiveEnabled = false;
			}
		
			// An empty script id skips that script; the scene and global scripts run before the
			// action list.
			if (scriptID != string.Empty)
			{
				Service.get<Service_Scripting>().runScript(scriptID);
			}
			if (globalScriptID != string.Empty)
			{
				Service.get<Service_GlobalScripting>().runScript(globalScriptID);
			}
				
			actionList.activate();
			
			// True means it fired; false means validation refused and nothing ran.
			return true;
		}
		return false;
	}
	
	protected override List<string> getSaveDataProperties()
	{
		List<string> props = base.getSaveDataProperties();
		props.Add("HasBeenActivated");
		return props;
	}
	
	public override void postApplyState()
	{
		base.postApplyState();
		// Restores what activate left behind: the actions in their fired state and single-use
		// activators kept disabled.
		if (hasBeenActivated)
		{
			activateQuiet();
			if (singleUse)
			{
				ActiveEnabled = false;
			}
		}
	}
}
