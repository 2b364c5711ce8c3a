using UnityEngine;

/// <summary>
/// Action to find complete a puzzle by its name
/// </summary>
public class Action_CompletePuzzle : GCAction
{
	private Puzzle puzzle;

	public Action_CompletePuzzle()
	{
	}

	public override void activate()
	{
		puzzle.complete();
	}

	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		// The puzzle is resolved once, at initialization, from whichever profile is current at
		// that moment.
		puzzle = myProfileManager.currentProfile.puzzles.getByName(node.getAttribute("puzzle"));
		if (puzzle == null) { Debug.LogError("Couldn't located a puzzle named '"+node.getAttribute("puzzle")+"'"); return;	}
	}
}
