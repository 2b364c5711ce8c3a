/*
 * Gathers its child dials after init and declares the puzzle solved when every dial sits at its
 * winning angle. On a win it locks all the dials and runs the winning script once.
 */
using System;
using System.Collections.Generic;

public class DialWorkspace : GhostGameWidget
{
	public string				winScript						= null;
	public bool					hasWon							= false;

	private List<Dial>			Dials							= new List<Dial>();
	public bool					checkWin						= true;

	///////////////////////////////////////////////////////////
	// Init


	public DialWorkspace() : base()
	{
	}

	public override void initFromXmlNode( GCXmlNode node )
	{
		base.initFromXmlNode( node );
		winScript = node.getAttribute( "winning_script", String.Empty );
	}

	public override void postInit()
	{
		base.postInit();
		foreach ( Widget child in getChildren() )
		{
			if ( child is Dial )
			{
				Dials.Add( (Dial)child );
			}
		}
	}

	///////////////////////////////////////////////////////////
	// Logic

	public void CheckWin()
	{
		// With no dials the loop is skipped and the workspace wins at once; disable() stops all
		// checks until enable() is called.
		if ( checkWin && !hasWon )
		{
			if ( Dials.Count > 0 )
			{
				foreach ( Dial d in Dials )
				{
					if ( !d.CheckWin() )
					{
						return;
					}
				}
			}
			foreach ( Dial d in Dials )
			{
				d.hasWon = true;
			}
			hasWon = true;
			if ( !String.IsNullOrEmpty( winScript ) )
			{
				Service.get<Service_Scripting>().runScript( winScript );
			}
		}
	}

	public void skipPuzzle()
	{
		if ( !hasWon )
		{
			foreach ( Dial dial in Dials )
			{
				// Each snap runs the win check, so the last dial placed completes the win unless
				// checks are disabled.
				dial.SnapToAngle( dial.winningAngle, true );
			}
		}
	}

	public void disable()
	{
		checkWin = false;
	}

	public void enable()
	{
		checkWin = true;
	}
}
