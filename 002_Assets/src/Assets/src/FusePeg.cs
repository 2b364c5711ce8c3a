/*
 * Grid cell of the fuse puzzle, with row and column read from XML (default 0). When a piece
 * attaches, it asks the parent FuseWorkspace to eject conflicting pieces, and it checks for a
 * solution only if none conflicted.
 */
using UnityEngine;


public class FusePeg : Peg
{
	FuseWorkspace		workspace;
	public int			row;
	public int			column;

	public FusePeg()
		: base()
	{
	}

	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		row = GCTools.stringToInt(node.getAttribute("row", "0"));
		column = GCTools.stringToInt(node.getAttribute("column", "0"));
	}

	public override void postInit()
	{
		base.postInit();
		if (parent is FuseWorkspace)
		{
			workspace = (FuseWorkspace)parent;
		}
	}

	public override void PegAttached()
	{
		base.PegAttached();
		if (workspace.CheckPegLocation(row, column))
		{
			workspace.CheckSolution();
		}
	}
	
	public void EjectPeg()
	{
		if ( occupant != null )
		{
			occupant.ResetPosition();
			ClearPeg();
		}
	}
}
