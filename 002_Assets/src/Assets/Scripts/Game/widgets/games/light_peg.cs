using UnityEngine;

class Light_Peg : PeggableItem
{
	public override void mouseUp(Point2D mouseLoc)
	{
		if (dragging)
		{
			base.mouseUp(mouseLoc);

			// return to wherever it was if it's not attached to a peg
			if (occupiedPeg == null)
			{
				ResetPosition();
			}

			// After any drag, the board is rechecked unless already won, even when the piece went
			// back to its start.
			if (!CheckIsWon())
			{
				Security_Workspace.checkWinner();
			}
		}
		else
		{
			base.mouseUp(mouseLoc);
		}
	}

	public override bool CheckIsWon()
	{
		return Security_Workspace.isWon;
	}

	public override void postInit()
	{
		base.postInit();
		// The piece snaps to its peg at init.
		snapToPeg();
	}
}
