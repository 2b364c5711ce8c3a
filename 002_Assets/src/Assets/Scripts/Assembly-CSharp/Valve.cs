using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// A three-position valve. Each change turns the object in 180-degree steps, plays a sound, runs
/// the matching script and asks the workspace to recompute the win state.
/// </summary>
public class Valve : GhostGameWidget
{	
	#region Public Enums
	
	/// <summary>
	/// The numeric values serve as the rotation multiplier and as the N in state_N_value, so
	/// reordering the members changes both.
	/// </summary>
	public enum ValveState
	{
		OFF     = 0,    // Is Off
		HALF    = 1,    // Is Half Way On
		FULL    = 2     // Is Fully On
	}
	
	#endregion
	
	#region Private Members
	
	// Scripting
	private string turnLeftScript = null;   // Script to run when turning left
	private string turnRightScript = null;  // Script to run when turning right
	
	// Rotation Vars
	private float currentAngle = 0;  // The currentAngle we are located at
	
	// Current State
	public ValveState currentState;
	
	// Values
	public List<int> stateValues;
	
	// Unity Properties
	private AudioClip turnRightSound = null;
	private AudioClip turnLeftSound = null;
	private Valve_Workspace theWorkspace = null;
	
	#endregion

	#region Public Members
	public bool rotationEnabled = true;
	#endregion
	
	#region Public Methods
	
	public override void postInit()
	{
		base.postInit();
		
		// Find the puzzle window
		object workspace = ((Valve_Workspace)UnityEngine.Object.FindObjectOfType(typeof(Valve_Workspace)));
		if(workspace != null)
		{
			theWorkspace = ((Valve_Workspace)workspace);
		}
	}
	
	// In: node - the xml node
	// Function :- Initializes the class from an xml node
	public override void initFromXmlNode(GCXmlNode node)
	{
		// Initalize
		base.initFromXmlNode(node);
		
		// Save the scripts we need
		turnLeftScript = node.getAttribute("turn_left_script");
		turnRightScript = node.getAttribute("turn_right_script");
		
		// Turn it off
		currentState = ValveState.OFF;
		
		// Track Our Values
		stateValues = new List<int>();
		// One value per state, read from state_0_value to state_2_value, each defaulting to 0.
		for(int x=0; x<Enum.GetValues(typeof(ValveState)).Length; x++)
		{
			stateValues.Add(GCTools.stringToInt(node.getAttribute ("state_"+x+"_value", "0")));
		}
		
		// Make sure it has one, if it doesn't we wanna put in a node.
		if (stateValues.Count < 1) stateValues.Add(0);
		
		// Get the sounds
		turnLeftSound = SoundsManager.requestAudioClip(node.getAttribute("turn_left_sound"));
		turnRightSound = SoundsManager.requestAudioClip(node.getAttribute("turn_right_sound"));
	}
	
	/// <summary>
	/// Moves one step toward OFF and does nothing at OFF. The angle is the state times -180: HALF
	/// gives -180 and FULL gives -360. The tween starts from the stored currentAngle, so
	/// currentAngle must be updated after every tween.
	/// </summary>
	public void Close()
	{
		// Check if we need to change anything
		if (currentState != ValveState.OFF)
		{
			// Turn it to the next current state
			currentState--;
			
			// Current Angle - anti clockwise
			float rotateTo = ((int)currentState) * -180;
			
			// Rotate it using tweening
			TweenRotationZ.Begin(gameObject, 0.6f, rotateTo, currentAngle);
			
			// Save our new angle
			currentAngle = rotateTo;
			
			// Play our sound
			Service_Sound.play(turnLeftSound, SoundType.EFFECT);
			
			// We want to fire the update in the workspace to update our values
			theWorkspace.calculateWinningState();
			
			// Check our script
			if (!string.IsNullOrEmpty(turnLeftScript))
			{
				// Run our script
				Service_Scripting ss = Service.get<Service_Scripting>();
				ss.runScript(turnLeftScript);
			}
		}
	}
	
	/// <summary>
	/// Moves one step toward FULL and does nothing at FULL; reaching FULL rotates to -360.
	/// </summary>
	public void Open()
	{
		// Check if we need to change anything
		if (currentState != ValveState.FULL)
		{
			// Turn it to the next current state
			currentState++;
			
			// Current Angle - anti clockwise
			float rotateTo = ((int)currentState) * -180;
			
			// Rotate it using tweening
			TweenRotationZ.Begin(gameObject, 0.6f, rotateTo,currentAngle);
			
			// Save our new angle
			currentAngle = rotateTo;
			
			// Play our sound
			Service_Sound.play(turnRightSound, SoundType.EFFECT);
			
			// We want to fire the update in the workspace to update our values
			theWorkspace.calculateWinningState();
			
			// Check our script
			if (!string.IsNullOrEmpty(turnRightScript))
			{
				// Run our script
				Service_Scripting ss = Service.get<Service_Scripting>();
				ss.runScript(turnRightScript);
			}
		}
	}

	protected override List<string> getSaveDataProperties()
	{
		List<string> propList = base.getSaveDataProperties();
		// "currentValveState" must match in getSaveDataProperties, getProperty and setProperty.
		propList.Add("currentValveState");
		return propList;
	}
	
	public override object getProperty(string propertyID)
	{
		if(propertyID == "currentValveState")
			return currentState.ToString();
		return base.getProperty(propertyID);
	}
	
	public override void setProperty(string propertyID, object propertyValue)
	{
		// Enum.Parse throws for any name other than OFF, HALF or FULL.
		if(propertyID == "currentValveState")
			currentState = (ValveState)Enum.Parse(typeof(ValveState), propertyValue.ToString());
		base.setProperty(propertyID, propertyValue);
	}

	/// <summary>
	/// May jump more than one step: OFF to FULL turns straight to -360. Setting the current state
	/// again plays no sound and runs no script, but still tweens and recalculates.
	/// </summary>
	public void SetState(ValveState newState)
	{
		// Determine which way we rotate
		if (currentState > newState)
		{
			// Go anti clockwise
			Service_Sound.play(turnLeftSound, SoundType.EFFECT);

			// Check our script
			if (!string.IsNullOrEmpty(turnLeftScript))
			{
				// Run our script
				Service_Scripting ss = Service.get<Service_Scripting>();
				ss.runScript(turnLeftScript);
			}
        }
		else if (currentState < newState)
		{
			// go clockwise
			Service_Sound.play(turnRightSound, SoundType.EFFECT);

			// Check our script
			if (!string.IsNullOrEmpty(turnRightScript))
			{
				// Run our script
				Service_Scripting ss = Service.get<Service_Scripting>();
				ss.runScript(turnRightScript);
			}
		}
				
		// Now let's tween it there
		currentState = newState;
		
		// Prepare to rotate
		float rotateTo = -180 * ((int)newState);

		// Rotate it using tweening
		TweenRotationZ.Begin(gameObject, 0.6f, rotateTo, currentAngle);

		// Save our current angle
		currentAngle = rotateTo;

		// We want to fire the update in the workspace to update our values
		theWorkspace.calculateWinningState();
	}
	
	#endregion
}
