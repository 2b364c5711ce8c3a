using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A set of contexts and actions that is centrally controlled. In contextual 
/// space, a script is what's made of contexts and actions.
/// </summary>
public class Script 
{
	#region Private Members
	private List<ScriptContext> 	contexts 	= new List<ScriptContext>();
	private List<GCAction>			actions  	= new List<GCAction>();
	
	private Service_Scripting     	scripting 	= Service.get<Service_Scripting>();
	private bool isPlaying;
	private float duration;
	private float timeIndex;
	#endregion
	
	#region Public Members
	public string id;
	#endregion
	
	public Script(GCXmlNode node, Scene scene)
	{
		id = node.getAttribute("id");
		
		//load up all the contexts
		foreach (GCXmlNode contextNode in node.getChildren("context"))
		{
			ScriptContext context = new ScriptContext(contextNode, scene);
			contexts.Add(context);
			
			// The script lasts until the later of the last keyframe time and the largest action
			// delay.
			if (context.getMaxTimeIndex() > duration)
				duration = context.getMaxTimeIndex();
		}
		
		float prevDelay = 0;
		//load up all the actions
		foreach (GCXmlNode actionNode in node.getChildren("action"))
		{
			GCAction action = GCAction.instanceFromString(actionNode.getAttribute("type"));
			if (action == null)
			{
			    Debug.LogError("Couldn't create an instance of " + actionNode.getAttribute("type"));
			    continue;
			}
			
			action.initialize(scene, actionNode);
			actions.Add(action);
			
			// Chained delays: an action's delay plus the previous action's final delay plus
			// deltaDelay. A at 1, then B with delay 0 and deltaDelay 2 lands at 3, and C with
			// deltaDelay 2 lands at 5.
			if (action.deltaDelay > 0) // if they want to build up delay deltas
			{
				action.delay += prevDelay + action.deltaDelay;
			}
			
			// Taken from every action, so an action without deltaDelay restarts the chain from its
			// own absolute delay.
			prevDelay = action.delay;
			
			if (action.delay > duration)
				duration = action.delay;
		}
		
		//listen for run-outs
		scripting.onRunOut += runOut;
	}
	
	public void cleanUp()
	{
		scripting.onRunOut -= runOut;
	}
	
	public void runOut()
	{
		
		//finish the run-out here because the script might have 
		//gotten plucked during the remaining update
		if (isPlaying)
		{
			// This call applies the current time index and then adds 120. The final state lands on
			// the next update, which also stops the script because it is past duration.
			update(120f);
		}
	}
		
	public void update(float deltaTime)
	{
		if (isPlaying && !Game.current.PauseScripts)
		{
			// Checked before applying, so the frame that crosses duration still applies once and
			// the last keyframes land.
			if (timeIndex > duration)
			{
				isPlaying = false;
			}
			
			//run all the contexts that we own first
			//because they only manipulate properties
			foreach (ScriptContext context in contexts)
			{
				context.applyTimeIndex(timeIndex);
			}
			
			//run all the actions
			foreach (GCAction action in actions)
			{
				action.applyTimeIndex(timeIndex);
			}
				
			timeIndex += deltaTime;
		}
		
		//always let actions do their own thing (i.e. volume fades)
		foreach (GCAction action in actions)
		{
			action.update(deltaTime);
		}
	}
	
	public void play()
	{
		//reset all the actions to zero
		foreach (GCAction action in actions)
		{
			action.resetDelayTimer();
		}
		
		isPlaying = true;
		timeIndex = 0;
		// Applies time index 0 at once, which is where contexts capture the widgets' initial
		// values.
		update(Time.deltaTime);
	}
	
	public void stop()
	{
		isPlaying = false;
	}
}
