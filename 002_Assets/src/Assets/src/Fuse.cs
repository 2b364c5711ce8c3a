/*
 * Puzzle piece for the fuse workspace: it counts as correct on any peg, and its win state is the
 * workspace's bWon flag.
 */
using UnityEngine;


public class Fuse : PeggableItem
{
	FuseWorkspace workspace;

	public Fuse()
		: base()
	{ }

	public override void postInit()
	{
		base.postInit();
		if (parent is FuseWorkspace)
		{
			workspace = (FuseWorkspace)parent;
		}
	}

	public override bool CheckIsWon()
	{
		return workspace.bWon;
	}

	public override bool isOnRightPeg()
	{
		if ( occupiedPeg != null)
		{
			bIsCorrect = true;
			return true;
		}
		return false;
	}
}
