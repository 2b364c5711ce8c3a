/*
 * Resolves a JewelryBoxPuzzle child of the scene at initialization. When activated, it randomizes
 * the puzzle for the configured number of iterations.
 */
using UnityEngine;

public class Action_RandomizeLocks : GCAction
{
	private JewelryBoxPuzzle puzzle;
	private int iterations;

	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		puzzle = scene.getChild(node.getAttribute("puzzleID")) as JewelryBoxPuzzle;
		iterations = GCTools.stringToInt(node.getAttribute("iterations"));
		// A missing child, or one of another type, leaves puzzle null; this step only logs an
		// error.
		if(puzzle == null)
		{
			Debug.LogError("Can not find puzzle \""+node.getAttribute("puzzleID")+"\" in scene \""+scene.id);
		}
	}

	public override void activate()
	{
		base.activate();
		puzzle.Randomize(iterations);
	}
}
