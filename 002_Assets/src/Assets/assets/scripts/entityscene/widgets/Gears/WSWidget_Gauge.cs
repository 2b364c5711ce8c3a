using UnityEngine;
using System;


/// <summary>
/// Gauge . cs is a ghost widget .
/// It rotates to show the state of a connected valve or the workspace total .
/// </summary>
public class Gauge : GhostGameWidget
{
	#region Members
	/// <summary>
	/// Change detection compares the total against this value. The first update tweens unless the
	/// total already equals 1000.
	/// </summary>
	private int currentValue = 1000;
	private string connectedValveID;
	private Valve connectedValve;
	private Valve.ValveState currentState;
	private float currentRotation;
	private bool exactGauge;
	private Valve_Workspace theWorkspace;
	#endregion

	#region Inherited Members
	public override void postInit(){
		base.postInit ();			
		if (!System.String.IsNullOrEmpty(connectedValveID)){
			// The valve is searched for among this gauge's siblings, matched by id. Its current
			// state sets the starting needle.
			foreach(Widget item in parent.getChildren()){
				if(item is Valve&&item.id == connectedValveID){
					connectedValve = (Valve)item;
					setState(connectedValve.currentState);
				}
			}
		}
		theWorkspace = UnityEngine.Object.FindObjectOfType(typeof(Valve_Workspace)) as Valve_Workspace;
	}
	
	///<summary>
	///Below should also be overriden to add any widget specific data.
	///</summary>
	public override void initFromXmlNode(GCXmlNode node){
					
		base.initFromXmlNode(node);

		/// <summary>
		/// The connects to attribute determines whether it is connect to a valve or is using a numeral value.
		/// Exact gauge determines whether the widget is to represent the workspace numeral as a value out of the highest possible.
		/// This numeral is represented at 0-1 and scaled to a point on the gauge (Limited by 260 degree rotation).
		/// </summary>
		connectedValveID = node.getAttribute("connects_to");
		// The exact mode applies only when no valve is connected, because a connected valve takes
		// priority in localUpdate.
		if (String.IsNullOrEmpty(connectedValveID)&&GCTools.stringToBool (node.getAttribute("exact_gauge","false"))) {
			exactGauge = true;
		}
	}
	
	/// <summary>
	/// Rotates the gauge to follow the connected valve or the workspace total.
	/// </summary>
	/// <param name="deltaTime">Time since the last update.</param>
	public override void localUpdate(float deltaTime){
		base.localUpdate (deltaTime);
		float theRotation = 0;

		if (connectedValve != null) {
			if(connectedValve.currentState != currentState)
				setState(connectedValve.currentState);
		}
		else if(exactGauge){
			// The needle tweens only when the total changes and a target and maximum are known.
			if (theWorkspace.calculatedNumber != currentValue && !String.IsNullOrEmpty(theWorkspace.winningValue) &&theWorkspace.highestValue != 0){
				theRotation = (theWorkspace.calculatedNumber/theWorkspace.highestValue);
				// The angle is negated compared with ExactGauge. A total of 20 out of 30 gives
				// 0.667, then 43.3, then -43.3.
				theRotation = ((260*theRotation)-130)*-1;
				
				TweenRotationZ.Begin(gameObject,.6f,theRotation,currentRotation);
				currentRotation = theRotation;
				currentValue = theWorkspace.calculatedNumber;
			}
		}
			
	}
	#endregion

	/// <summary>
	/// OFF maps to 90, HALF to 0 and FULL to -90. Each change tweens over 0.6s from the last angle.
	/// </summary>
	private void setState(Valve.ValveState newState){
		float theRotation = 0;
		if (newState == Valve.ValveState.OFF) {
			theRotation = 90;
		}
		else if (newState == Valve.ValveState.HALF){
			theRotation = 0;
		}
		else if (newState == Valve.ValveState.FULL){
			theRotation = -90;
		}	
		currentState = newState;
		
		
		TweenRotationZ.Begin(gameObject,.6f,theRotation,currentRotation);
		currentRotation = theRotation;
	}
}
