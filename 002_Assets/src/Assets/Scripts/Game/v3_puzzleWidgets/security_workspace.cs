using UnityEngine;
using System;
using System.Collections.Generic;

class Security_Workspace : GhostGameWidget
{
	// target that defines victory.

	static private string victoryScript = null;
	
	public static bool isWon = false;

	int numOfPegs;

	bool allowDuplicates;

	// used by lights to set up their check
	static bool showCorrectCorrectly;

	// where the solution is stored
	static private List<Light_Peg> theSolution;


	/* declaring references to all the objects. I hope there's a way to simplify it,
	 * but not sure the code can be more lean than this.
	 */

	// array holding curent pegs
	static public List<Peg> allPegs;

	// array holding curent pieces
	static public List<Light_Peg> allPieces;
	
	// array holding current lights
	static public List<Light_Indicator> allLights; 

	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);

		victoryScript = node.getAttribute("victory_script");
		allowDuplicates = GCTools.stringToBool(node.getAttribute("allow_duplicates", "false"));
		showCorrectCorrectly = GCTools.stringToBool(node.getAttribute("show_correct", "false"));
		
		isClickable = true;
	}

	/* filling up both pegs and pieces array 
	*/
	public override void postInit()
	{
		base.postInit();

		//super important to clear up the statics before starting - will cause errors otherwise
		allPegs = new List<Peg>();
		allPieces = new List<Light_Peg>();
		allLights = new List<Light_Indicator>(); 

		// picking the solution

		theSolution = new List<Light_Peg>();

		foreach (Widget w in getChildren())
		{
			if (w is Peg && w.ActiveEnabled)
			{
				allPegs.Add((Peg)w);
			}
			else if (w is Light_Peg && w.ActiveEnabled)
			{
				allPieces.Add((Light_Peg)w);
			}
			else if (w is Light_Indicator && w.ActiveEnabled)
			{
				allLights.Add((Light_Indicator)w);
			}
		}

		// The solution length is the smaller of the peg and light counts, so every solution slot
		// has a light.
		numOfPegs = Math.Min(allPegs.Count, allLights.Count);

		if (allPieces.Count > 0)
		{

			for (int n = 0; n < numOfPegs; n++)
			{
				// With duplicates off, each draw repeats until an unused piece comes up. That
				// needs at least numOfPegs pieces.
				Light_Peg tmp = allPieces[UnityEngine.Random.Range(0, allPieces.Count)];

				// this avoids duplicates
				while ( theSolution.Contains(tmp) && !allowDuplicates)
				{
					tmp = allPieces[UnityEngine.Random.Range(0, allPieces.Count)];
				}
				theSolution.Add(tmp);
			}
		}

		foreach (Light_Peg p in theSolution)
		{
			Debug.Log(p.id);
		}
	}

	public override void localUpdate(float deltaTime)
	{
		base.localUpdate(deltaTime);
	}

	// checking if winner
	public static void checkWinner()
	{
		int numOccupiedPegs = 0;

		foreach (Peg p in allPegs)
		{
			if (p.occupant != null)
			{
				numOccupiedPegs++;
			}
		}

		// doing this only when all the pegs are actually occupied
		// not 100% sure it needs to be checked anymore
		if (allPegs.Count == numOccupiedPegs)
		{
			// turning off all lights - not exactly sure why, but they do take their cues from here :/
			foreach (Light_Indicator l in allLights)
			{
				// Every light starts at WRONG_PEG, so any slot not marked below shows as wrong.
				l.newState = Light_Indicator.LightState.WRONG_PEG;
			}

			Light_Peg t;

			int numCorrectPegs = 0;
			int numRightPegs = 0;

			for (int i = 0; i < allPegs.Count; i++)
			{
				if (theSolution[i] == allPegs[i].occupant)
				{
					numCorrectPegs++;
					t = allPegs[i].occupant as Light_Peg;
					if (t != null)
					{
						t.bIsCorrect = true;
					}
					if (showCorrectCorrectly)
					{
						allLights[i].newState = Light_Indicator.LightState.CORRECT_PEG;
					}

				}
				else if (theSolution.Contains((Light_Peg)allPegs[i].occupant))
				{
					numRightPegs++;
					if (showCorrectCorrectly)
					{
						allLights[i].newState = Light_Indicator.LightState.RIGHT_PEG;
					}
				}
			}

			if (!showCorrectCorrectly)
			{
				// When show_correct is off, lights are filled in order rather than by position, so
				// the player can't tell which peg is correct. For example, 2 correct and 1 right
				// on 4 pegs gives lights 0 and 1 correct, light 2 right and light 3 wrong.
				for (int i = 0; i < allPegs.Count; i++)
				{
					if (i < numCorrectPegs)	//COOL ANIMATION, BRO!
					{
  						allLights[i].newState = Light_Indicator.LightState.CORRECT_PEG;
					}
					else if (i < numRightPegs + numCorrectPegs)
					{
						allLights[i].newState = Light_Indicator.LightState.RIGHT_PEG;
					}
				}
			}

			//we've got a winner
			if (numCorrectPegs == allPegs.Count)
			{
				isWon = true;
				
				foreach (Light_Peg p in allPieces)
				{
					p.bTexChanged = true;
					p.dragEnable = false;
					
				}

				if (!string.IsNullOrEmpty(victoryScript))
				{
					Service.get<Service_Scripting>().runScript(victoryScript);
				}

			}

		}
		else
		{
			// Any empty peg turns every light off.
			foreach (Light_Indicator l in allLights)
			{
				l.newState = Light_Indicator.LightState.OFF;
			}
		}
	}

	//skipping solving the puzzle, just show the answer.
	public void skipPuzzle()
	{
		// Skipping does nothing once the puzzle is won.
		if (isWon)
		{
			return;
		}

		for (int i = 0; i < allPegs.Count; i++)
		{
			theSolution[i].AttachToPeg(allPegs[i]);
			theSolution[i].bTexChanged = true;
		}
	}
}
