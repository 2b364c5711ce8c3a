/*
 * Resolves a JewelryBoxPuzzle child of the scene at initialization and, when run, calls CycleLocks
 * on it with the configured lock id and false.
 */
using UnityEngine;

public class Action_CycleLock : GCAction
{
	private string lockID;
	private JewelryBoxPuzzle puzzle;

	public Action_CycleLock()
	{
	}

	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		lockID = node.getAttribute("lockID");
		puzzle = scene.getChild(node.getAttribute("puzzleID")) as JewelryBoxPuzzle;
		// An unresolved puzzle or an empty lock id is only logged, and initialization still
		// completes.
		if (puzzle == null)
		{
			Debug.LogError("Can not find puzzle \"" + node.getAttribute("puzzleID") + "\" in scene \"" + scene.id);
		}
		if (lockID == string.Empty)
		{
			Debug.LogError("No target specified for Action_CycleLock");
		}
	}

	public override void activate()
	{
		base.activate();
		puzzle.CycleLocks(lockID, false);
	}
}
