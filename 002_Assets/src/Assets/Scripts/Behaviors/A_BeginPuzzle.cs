using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Action to call Puzzle::begin() on each puzzle named in the given list
/// </summary>
public class Action_BeginPuzzle : GCAction
{
	string puzzleList;

	/// constructor
	public Action_BeginPuzzle()
	{
	}

	/// run action
	public override void activate()
	{
		// The "puzzle" attribute may list several names. Each one is looked up in the current
		// profile at activation time.
		List<string> puzzles = GCTools.csvToStringList(puzzleList);

		foreach(string p in puzzles)
		{
			Puzzle puzzle = myProfileManager.currentProfile.puzzles.getByName(p);
			// An unknown name is logged and skipped, and the remaining puzzles still begin.
			if (puzzle == null) { Debug.LogError("Couldn't locate a puzzle named '"+p+"'"); continue; }
			puzzle.begin();
		}
    }

	/// <summary>
	/// Initialize
	/// </summary>
	/// <param name="node"> xml for a single action object</param>
	/// <param name="scene"> scene this object is within</param>
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene,node);
		puzzleList = node.getAttribute("puzzle");
	}
}
