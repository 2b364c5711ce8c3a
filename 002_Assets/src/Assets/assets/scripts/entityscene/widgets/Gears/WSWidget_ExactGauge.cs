using UnityEngine;
using System;


/// <summary>
/// ExactGauge . cs is a ghost widget .
/// It rotates to show the winning value as a share of the highest possible value .
/// </summary>
class ExactGauge : GhostGameWidget
{
	#region Members
	/// <summary>
	/// Keeps the last angle when the target or maximum is missing. It starts at 0.
	/// </summary>
	private float calculatedAngle;
	private Valve_Workspace theWorkspace;
	#endregion

	#region Inherited Members
	///<summary>
	///Below should also be overriden to add any widget specific data.
	///</summary>
	public override void initFromXmlNode(GCXmlNode node){
		base.initFromXmlNode(node);
	}
	
	public override void postInit(){
		base.postInit ();
		theWorkspace = UnityEngine.Object.FindObjectOfType(typeof(Valve_Workspace)) as Valve_Workspace;
	}
	
	/// <summary>
	/// Rotates the widget to the angle of the winning value.
	/// </summary>
	/// <param name="deltaTime">Time since the last update.</param>
	public override void localUpdate(float deltaTime){
		base.localUpdate (deltaTime);
		if (!String.IsNullOrEmpty(theWorkspace.winningValue) &&theWorkspace.highestValue != 0){
			// For a target of 15 out of a maximum of 30, the share is 0.5 and the angle is
			// 260*0.5-130 = 0. Valid inputs span -130 to +130.
			calculatedAngle = GCTools.stringToFloat(theWorkspace.winningValue)/theWorkspace.highestValue;
			calculatedAngle = 260*calculatedAngle-130;
		}
		setRotation(calculatedAngle);
		
	}
	#endregion
}
