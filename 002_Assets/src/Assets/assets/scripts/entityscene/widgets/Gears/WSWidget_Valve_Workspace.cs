/*
 * Holds the valve puzzle: it collects its Valve children and fixes a target total. After each
 * recalculation it runs the over, under or victory script for the sum of the valves' current state
 * values. The gauges read calculatedNumber, winningValue and highestValue from it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Valve_Workspace . cs is a ghost widget .
/// It holds the valves, picks the winning value and runs the scripts for the valve total .
/// </summary>
class Valve_Workspace : GhostGameWidget
{		
	#region Members
	public bool isWon;
	private string victoryScript;
	private string overScript;
	private string underScript;
	public int calculatedNumber;
	public string winningValue;
	public float highestValue;
	public List<Valve> allValves;
	#endregion
	#region Inherited Members
	///<summary>
	///Below should also be overriden to add any widget specific data.
	///</summary>
	public override void initFromXmlNode(GCXmlNode node){
		base.initFromXmlNode(node);
		victoryScript = node.getAttribute ("victory_script");		
		overScript = node.getAttribute ("over_script");
		underScript = node.getAttribute ("under_script");
		// A missing attribute yields -1, which postInit replaces with a random target.
		winningValue = node.getAttribute ("winning_numbers","-1");
	}
	
	public override void postInit(){
		base.postInit ();
		allValves = new List<Valve>();
		int minValues = 0;
		highestValue = 0;
		foreach(Widget item in getChildren()){
			if(item is Valve){
				allValves.Add((Valve)item);				
			}
		}
		foreach(Valve val in allValves){
			// Indices 0 and 2 are read as each valve's lowest and highest values, so every
			// stateValues array needs at least three entries.
			minValues += val.stateValues[0];
			highestValue+=val.stateValues[2];
		}
		// A comma-separated list picks one entry at random as the target.
		if(winningValue.Contains(",")){
			List<string> storedValues = new List<string>();
			foreach(string str in GCTools.csvToStringList(winningValue)){
				storedValues.Add(str);
			}
			if(storedValues.Count > 0)
				winningValue = storedValues[UnityEngine.Random.Range(0,storedValues.Count)];
		}

		if (winningValue == "-1") {
			int thirdValveFullValue = 0;
			if (allValves.Count > 2)
				thirdValveFullValue =  allValves[2].stateValues[2];
			// The upper bound is exclusive: three valves valued 0, 5 and 10 give min 0, highest 30
			// and third full 10, so the target falls in 10 to 29.
			winningValue = UnityEngine.Random.Range (minValues+thirdValveFullValue, (int)highestValue).ToString ();
		}
		calculateWinningState ();
	}
	
	/// <summary>
	/// Sums the values of all valves and runs the over, under or victory script.
	/// </summary>
	internal void calculateWinningState(){
		if(!isWon){
			calculatedNumber = 0;
			foreach(Valve val in allValves){
				calculatedNumber+=val.stateValues[(int)val.currentState];
			}
			
			if(calculatedNumber > GCTools.stringToInt(winningValue)){
				if(!System.String.IsNullOrEmpty(overScript)){
					Service.get<Service_Scripting>().runScript(overScript);
				}
			}
			// A total of zero runs no under script.
			if(calculatedNumber < GCTools.stringToInt(winningValue) && calculatedNumber != 0){
				if(!System.String.IsNullOrEmpty(underScript)){
					Service.get<Service_Scripting>().runScript(underScript);
				}
			}
			if(calculatedNumber == GCTools.stringToInt(winningValue))
			{
				// isWon latches, so once the target is hit, later calls do nothing.
				isWon = true;
				if(!System.String.IsNullOrEmpty(victoryScript)){
					Service.get<Service_Scripting>().runScript(victoryScript);
				}
			}
		}
	}
	
	protected override List<string> getSaveDataProperties(){
		List<string> retVal = base.getSaveDataProperties();
		// Saving winningValue keeps a randomly chosen target the same on reload.
		retVal.Add("winningValue");
		return retVal;
	}
	
	public void skipPuzzle()
	{
		winningValue = "40";
		foreach(Valve val in allValves){
			val.SetState(Valve.ValveState.HALF);
		}
	}
	#endregion
}
