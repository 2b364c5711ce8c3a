/*
 * A hidden item the player finds by clicking. The first accepted click plays the found sound,
 * starts the sweep animation, and runs the child actions, scripts and objective. When the sweep
 * completes, the item is hidden and marked found. Found is saved with the scene, and a
 * finalization hook forces completion if the sweep is still running.
 */
using UnityEngine;
using System.Collections.Generic;


public class CEHiddenScrap : FlourishableItem
{
	public bool grabStarted;
	public bool grabComplete;
	
	public string objectiveName;
	
	protected string script;
	protected string globalScript;
	
	public List<GCAction> actions = new List<GCAction>();
	
	protected Service_Scripting scriptService = Service.get<Service_Scripting>();
	protected Service_GlobalScripting globalScriptService = Service.get<Service_GlobalScripting>();
	protected Service_Finalization finalization = Service.get<Service_Finalization>();

	bool found = false;
	public bool Found
	{
		get { return found; }
		set { found = value; }
	}

	public override void initFromXmlNode(GCXmlNode node)
	{
		isClickable = true;
		
		base.initFromXmlNode(node);
		
		foreach(GCXmlNode xml in node.getChildren("action"))
			actions.Add(GCAction.instantiate(scene, xml));
		
		script = node.getAttribute("script", string.Empty);
		
		globalScript = node.getAttribute("globalScript", string.Empty);
		
		objectiveName = node.getAttribute("objective", string.Empty);
		
		finalization.onFinalize += finalize;
		
		debugClickbox = true;
	}

	/// <summary>
	/// This is registered with the finalization service. If a grab began but its sweep never
	/// finished, movement is cancelled and sweepComplete is called directly, so the item still ends
	/// hidden and found.
	/// </summary>
	void finalize()
	{
		if (grabStarted)
		{
			if(!grabComplete)
			{
				cancelMovement();
				sweepComplete(null);
			}				
		}
	}

	public override void flourishComplete(UITweener tween)
	{
		sweep(Vector3.zero, 0);
	}
	
	public override void sweepComplete(UITweener tween)
	{
		grabComplete = true;
		visible = false;
		found = true;
	}

	public override bool mouseDown(Point2D mouseLoc)
	{
		// grabStarted is checked first, so a second click during or after the grab never reaches
		// the base handler or repeats the rewards.
		if (!grabStarted && base.mouseDown(mouseLoc))
		{
			startGrab();	
			return true;
		}
		return false;
	}

	private void startGrab()
	{
	
		playFoundSound();
		depth = 1;
		flourishComplete(null);

		foreach (GCAction action in actions)
			action.activate();

		grabStarted = true;
		
		// FIRE THOSE SCRIPTS
		if(script != string.Empty)
			scriptService.runScript(script);

		if(globalScript != string.Empty)
			globalScriptService.runScript(globalScript);
	
		if(objectiveName != string.Empty)
			myProfileManager.currentProfile.objectives.complete(objectiveName);
		
	}

	protected override List<string> getSaveDataProperties()
	{
		List<string> properties = base.getSaveDataProperties();
		properties.Add("Found");
		return properties;
	}
}
