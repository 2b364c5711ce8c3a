/*
 * Board for a placement puzzle where no two pieces may share a row, column or diagonal. postInit
 * indexes the child FusePegs into a gridSize×gridSize array by [column, row]. Each FusePeg calls
 * CheckPegLocation when a piece lands and, if nothing conflicted, CheckSolution. Pieces already on
 * the board are ejected rather than the new one, and once gridSize pieces remain, the victory
 * script runs and bWon is set for the Fuse pieces to read.
 */
using UnityEngine;


public class FuseWorkspace : GhostGameWidget
{
	FusePeg[,] PegGrid;
	int gridSize;
	string victoryScript;
	string failscript;
	int resetCount = 0;
	int failscriptThreshold = 3;
	public string FailSound;
	public bool bWon = false;
	
	public FuseWorkspace()
		: base()
	{
	}
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		gridSize = GCTools.stringToInt(node.getAttribute("grid_size", "0"));
		victoryScript = node.getAttribute("victory_script");
		failscript = node.getAttribute("failure_script");
		failscriptThreshold = GCTools.stringToInt(node.getAttribute("fail_threshold", "3"));
		FailSound = node.getAttribute("fail_sound");
		PegGrid = new FusePeg[gridSize, gridSize];
		isClickable = true;
	}
	
	public override void postInit()
	{
		foreach (Widget child in getChildren() )
		{
			if ( child is FusePeg  )
			{
				FusePeg currPeg = (FusePeg)child;
				// Every cell must be filled here, because the checks below read each cell's
				// occupant without a null test.
				PegGrid[currPeg.column, currPeg.row] = currPeg;
			}
		}
		bWon = false;
		base.postInit();
	}
	
	public bool CheckPegLocation (int row, int column)
	{
		// column−row is constant along one diagonal through the cell and column+row along the
		// other. Example: gridSize 4, row 1, column 2 gives 1 and 3, so at rowCounter 0 the cells
		// [1,0], [3,0] and [2,0] are checked.
		int deleteValue = column - row;
		int increaseValue = column + row;
		bool bFail = false;
		for (int rowCounter = 0; rowCounter < gridSize; ++rowCounter)
		{
			if (PegGrid[rowCounter, row].occupant != null && rowCounter != column)
			{
				PegGrid[rowCounter, row].EjectPeg();
				bFail = true;
			}
			if (rowCounter != row)
			{
				if (deleteValue + rowCounter >= 0 && deleteValue + rowCounter < gridSize)
				{
					if (PegGrid[deleteValue + rowCounter, rowCounter].occupant != null)
					{
						PegGrid[deleteValue + rowCounter, rowCounter].EjectPeg();
						bFail = true;
					}
				}
				if (increaseValue - rowCounter >= 0 && increaseValue - rowCounter < gridSize)
				{
					if (PegGrid[increaseValue - rowCounter, rowCounter].occupant != null)
					{
						PegGrid[increaseValue - rowCounter, rowCounter].EjectPeg();
						bFail = true;
					}
				}
				if (PegGrid[column, rowCounter].occupant != null)
				{
					PegGrid[column, rowCounter].EjectPeg();
					bFail = true;
				}
			}
		}		
		if (bFail)
		{
			Service_Sound.play(FailSound, SoundType.EFFECT);
			++resetCount;
			// Because this is an equality test, the failure script runs once, on the threshold-th
			// conflicting placement, and not on later ones.
			if (resetCount == failscriptThreshold)
			{
				Service.get<Service_Scripting>().runScript(failscript);
			}
			return false;
		}
		return true;
	}
	
	public void CheckSolution()
	{
		int occupiedCount = 0;
		foreach (FusePeg c in PegGrid )
		{
			if (c.occupant != null)
			{
				++occupiedCount;
			}
		}
		if (occupiedCount >= gridSize)
		{
			if (!string.IsNullOrEmpty(victoryScript))
			{
				Service.get<Service_Scripting>().runScript(victoryScript);
			}
			bWon = true;
			foreach (FusePeg c in PegGrid )
			{
				if (c.occupant != null)
				{
					c.occupant.bTexChanged = true;
				}
			}
		}
	}
}
