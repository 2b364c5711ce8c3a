using UnityEngine;
using System.Collections.Generic;
// A2B_Workspace: puzzle minigame
// Keeps track of all of the pivot points and checks if they are in the correct peg spots. If they are,
// fire the victory script
class A2B_Workspace : GhostGameWidget
{	
	// WinScript: The script that fires when the puzzle is solved
	private string victoryScript;
	
	// FailScript: The script we call after fail condition
	private string failScript;

	private bool automatic = true; // Does this game "snap" the pieces automatically or is it done by a player hitting "OK"?

	private bool isWon;

	// Pegs
	public static List<Peg> allPegs;

	// All the points in this scene
	public static List<A2B_Point> allPieces;

	public A2B_Workspace() {}

	// Check if they are all on the pegs
	public static bool wasChecked = true;
	
	// initFromXmlNode:
	// initialize this puzzle from an XML node
	public override void initFromXmlNode(GCXmlNode node)
	{
		isClickable = true;
		base.initFromXmlNode(node);
		
		// Initialize win script
		victoryScript = node.getAttribute("victory_script");
		failScript = node.getAttribute("fail_script");
		automatic = GCTools.stringToBool(node.getAttribute("automatic", "true"));
	}
	
	public override void postInit()
	{
		base.postInit();
		
		// Set up data and collections
		allPegs = new List<Peg>();
		// These lists are static, so the last workspace to run postInit owns them and resetBoard
		// acts on its pieces.
		allPieces = new List<A2B_Point>();
		
		// Given my child relations, find all of the pieces and peg
		foreach(Widget child in getChildren())
		{
			if(child is Peg)
			{
				allPegs.Add((Peg) child);
			}
			else if(child is A2B_Point)
			{
				allPieces.Add((A2B_Point) child);
			}
		}
		
		// No check runs until a point is released and clears this flag.
		wasChecked = true;
	}
	
	public override void localUpdate (float deltaTime)
	{
		base.localUpdate(deltaTime);
		if(automatic)
		{
			// If I wasn't checked, check if the pieces have been snapped in the right place
			if(!wasChecked && !isWon)
			{
				// Set before checking, so each release is checked only once.
				wasChecked = true;

				checkWinner();
			}
		}
	}
	
	public void checkWinner()
	{
		// Correctness is judged only once every piece sits on some peg. With no pieces, 0 == 0
		// counts as a win.
		int pointsOnPegs = 0;
		foreach(A2B_Point point in allPieces)
		{
			if(point.isOnAnyPeg())
			{
				pointsOnPegs++;
			}
		}
		
		// If all the points have been snapped to a peg
		if (pointsOnPegs == allPieces.Count)
		{
			int pointsOnCorrectPeg = 0;
			foreach(A2B_Point point in allPieces)
			{
				if(point.isOnRightPeg())
				{
					pointsOnCorrectPeg++;
				}
			}
			
			if (pointsOnCorrectPeg == allPieces.Count)
			{
				// WE have won!!
				// Update the puzzle UI so it knows that the mini game is done
				foreach(A2B_Point point in allPieces)
				{
					point.dragEnable = false;
				}
				
				if(!string.IsNullOrEmpty(victoryScript))
					Service.get<Service_Scripting>().runScript(victoryScript);
				
				// Once won, automatic checks stop and skipPuzzle does nothing.
				isWon = true;
			}
			else
			{
				// is Wrong
				if(!string.IsNullOrEmpty(failScript))
					Service.get<Service_Scripting>().runScript(failScript);
				
				// A full board with any wrong piece runs the fail script, then returns every piece
				// and clears every peg.
				resetBoard();
			}
		}
		else if(!automatic)
		{
			// is Wrong
			if(!string.IsNullOrEmpty(failScript))
				Service.get<Service_Scripting>().runScript(failScript);
			
			// Without automatic mode, any piece off a peg at check time counts as a fail.
			resetBoard();
		}
	}

	private static void resetBoard () 
	{
		foreach(A2B_Point point in allPieces)
		{
			point.ResetPosition();
		}
		
		foreach(Peg peg in allPegs)
		{
			peg.ClearPeg();
		}
	}
	
	// Sets all pieces on correct peg so that the user can skip the puzzle
	public void skipPuzzle()
	{
		if(isWon)
			return;
		
		foreach(A2B_Point point in allPieces)
		{
			point.SnapToCorrectPeg();
		}
	}
}
