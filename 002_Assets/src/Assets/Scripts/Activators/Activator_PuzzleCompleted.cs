/*
 * On each frame that activation is allowed, it looks up the named puzzle once and fires when the
 * puzzle's status turns to COMPLETED, tracked in wasCompleted. A puzzle that is already completed
 * fires on the first check.
 */
using UnityEngine;

public class Activator_PuzzleCompleted : Activator
{
	private string puzzleID;
	
	private Puzzle puzzle;
	
	private bool wasCompleted;
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		puzzleID = node.getAttribute("puzzle");
	}
	
	public override void localUpdate(float deltaTime)
	{
		base.localUpdate(deltaTime);
		
		if (validateActivation())
		{
			if (puzzle == null)
			{
				puzzle = myProfileManager.currentProfile.puzzles.getByName(puzzleID);
			}
			
			if (puzzle.status == Puzzle.Status.COMPLETED && !wasCompleted)
			{
				activate();
			}	
			wasCompleted = puzzle.status == Puzzle.Status.COMPLETED;
		}
	}
}
