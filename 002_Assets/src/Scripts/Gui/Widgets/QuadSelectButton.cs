/*
 * Widget holding an integer value, which it adds to its saved property names; resetMe has an empty
 * body.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuadSelectButton : GhostGameWidget
{
	private enum QSB_State {IN, MOVING_OUT, SELECTED, MOVING_IN};

	public int value;

	internal void resetMe()
	{
	}

	protected override List<string> getSaveDataProperties()
	{
		List<string> rVal = base.getSaveDataProperties();
		rVal.Add("value");
		
		return rVal;
	}	
}
