/*
 * A drop target for PeggableItem widgets that tracks at most one occupant. It decides whether an
 * item lies inside its box. requestOccupant accepts an item inside the box and displaces any
 * earlier occupant, either onto the newcomer's previous peg as a swap or back to that occupant's
 * original position. When its own occupant is tested and found outside the box, the peg clears
 * itself. nextPegs is resolved from a comma-separated list of widget paths in postInit.
 */
using System.Collections.Generic;
using UnityEngine;

public class Peg : GhostGameWidget
{
	public PeggableItem occupant;
	public List<Peg> nextPegs;
	private string nextPegString = string.Empty;
	
	public override void initFromXmlNode(GCXmlNode node) {
		base.initFromXmlNode(node);
		nextPegString = node.getAttribute("next_pegs");
	}

	public override void postInit()
	{
		base.postInit();
		
		nextPegs = new List<Peg>();
		
		foreach(string widgetPath in GCTools.csvToStringList(nextPegString))
		{
			Widget newWidget = scene.getWidgetByPathSafe(widgetPath);
			if(newWidget!=null)
			{
				// Every path that resolves must name a Peg, because this cast does not filter
				// other widget types.
				nextPegs.Add((Peg)newWidget);
			}
		}
	}
	
	public virtual bool requestOccupant(PeggableItem newOccupant)
    {
		// With CENTER alignment the location is the box centre, so it is shifted by half the size.
		// For example, location (100,50) and size (40,20) give a rect spanning x 80 to 120 and y
		// 40 to 60.
		Rect boxCoords = new Rect();
		if(this.alignment == Alignment.CENTER)
		{
			boxCoords.Set(this.location.x - this.size.x/2, this.location.y - this.size.y/2, this.size.x, this.size.y);
		}
		else
		{
			boxCoords.Set(this.location.x, this.location.y, this.size.x, this.size.y);
		}
		
		if(newOccupant.location.isWithinRect(boxCoords))
		{
			if(this.occupant == null || newOccupant == this.occupant)
			{
				this.occupant = newOccupant;
				PegAttached();

				return true;
			}
			
			// Swap case: the displaced occupant moves to the peg the newcomer left. With no
			// previous peg, the displaced occupant goes back to its start.
			if(newOccupant.previousPeg != null)
			{
				if(occupant == null)
				{
					UnityEngine.Debug.Log (this.id + " Occupant == null");
				}
				this.occupant.AttachToPeg(newOccupant.previousPeg);
			}
			else{this.occupant.ResetPosition();}
			
			this.occupant = newOccupant;
			
			PegAttached();
			return true;
		}
		else
		{
			if(newOccupant == this.occupant)
			{
				ClearPeg();
			}
		}
		return false;
	}
	
	/// <summary>
	/// Empty hook for subclasses, called whenever an occupant is accepted.
	/// </summary>
	public virtual void PegAttached()
    {
		
	}
	
	public void ClearPeg()
	{
		occupant = null;
	}
	
	public bool checkDistance(PeggableItem newOccupant)
    {
		Rect boxCoords = new Rect();
		if(this.alignment == Alignment.CENTER)
		{
			boxCoords.Set(this.location.x - this.size.x/2, this.location.y - this.size.y/2, this.size.x, this.size.y);
		}
		else
		{
			boxCoords.Set(this.location.x, this.location.y, this.size.x, this.size.y);
		}
		
		if(newOccupant.location.isWithinRect(boxCoords))
		{
			return true;
		}
		
		return false;
	}
}
