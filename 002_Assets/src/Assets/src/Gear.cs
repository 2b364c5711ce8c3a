/*
 * Gear piece for a peg puzzle that passes rotation along chains of gears. Gears marked
 * constant_rotate tick in localUpdate. Each tick turns the gear by rotation_degree and recursively
 * turns the gears on its peg's nextPegs the opposite way, marking them isRotating.
 * resetRotationFlags clears those marks half a second later, so only gears still driven stay
 * marked. On each tick, a gear not yet won checks whether every peg holds a correctly placed,
 * rotating gear and, if so, locks the pegs and plays win_script. setRotation is a separate
 * absolute path that forwards the negated angle to the transfer_to widget.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class Gear : PeggableItem
{
	string nextGearID;
	float rotationFactor = 1f;
	Widget nextGear;	
	float scriptTriggerRotation;
	string scriptID;
	bool constantSpin;
	float rotationDegree = 1f;
	float constantSpinCounter;
	float constantSpinTimer = 360f;
	float resetCounter;
	float resetTimer = 0.5f;

	public bool isWon = false;
	bool isRotating = false;
	bool rotationEnabled = true;
	
	public Gear()
		: base()
	{}
	
	public bool IsPlaced
	{
		get
		{
			return rotationEnabled && constantSpin;
		}
	}
	
	public override void initFromXmlNode( GCXmlNode node )
	{
		base.initFromXmlNode(node);
		rotationFactor = GCTools.stringToFloat(node.getAttribute("rotation_factor"));
		nextGearID = node.getAttribute("transfer_to");
		constantSpin = GCTools.stringToBool(node.getAttribute("constant_rotate"));
		constantSpinTimer = GCTools.stringToFloat(node.getAttribute("constant_speed"), 360f);
		rotationDegree = GCTools.stringToFloat(node.getAttribute("rotation_degree"), 1f);
		scriptTriggerRotation = GCTools.stringToFloat(node.getAttribute("script_trigger_rotation"));
		scriptID = node.getAttribute("win_script");
	}
	
	public override void postInit ()
	{
		occupiedPegID = -1;
		base.postInit();		
		if (!dragEnable)
		{
			SnapToCorrectPeg();
		}
		// A gear not resting on any peg is attached to whatever peg snapToPeg left in tempPeg, if
		// any.
		if (!isOnAnyPeg())
		{
			snapToPeg();
			if (tempPeg != null)
			{
				AttachToPeg( tempPeg );
			}
			
		}
		if (isOnRightPeg() )
		{
			rotationEnabled = true;
		}
	}
	
	public override void localUpdate (float deltaTime)
	{
		base.localUpdate (deltaTime);
		if (constantSpin && rotationEnabled)
		{
			isRotating = true;
			// A tick happens once constantSpinCounter reaches 1. The step is deltaTime ×
			// constant_speed, so a higher speed ticks more often.
			if (GCTools.approachValue(ref constantSpinCounter, 1, deltaTime * constantSpinTimer))
			{
				if (!isWon)
				{
					bool win = true;					
					List<PeggableItem> items = new List<PeggableItem>();
					// A win needs every peg to hold a distinct gear that is on its right peg and
					// rotating. An empty peg, or one whose gear was already counted, fails the
					// check unless its id is peg_5.
					foreach (Peg currPeg in pegs)
					{
						if (currPeg.occupant != null && !items.Contains(currPeg.occupant))
						{
							items.Add(currPeg.occupant);
							if (!currPeg.occupant.isOnRightPeg() || !((Gear)currPeg.occupant).isRotating)
							{
								win = false;
								break;
							} 
						}						
						else if (currPeg.id != "peg_5")
						{
							win = false;
							break;
						}						
					}
					if (win)
					{
						foreach (Peg currPeg in pegs)
						{
							if (currPeg.occupant != null)
							{
								((Gear)currPeg.occupant).isWon = true;
								currPeg.ActiveEnabled = false;
							}
						}
						if (scriptID != string.Empty)
						{
							scene.playScript(scriptID);
						}
					}
				}
				setNewRotation(rotationDegree);
				constantSpinCounter = 0;
				
			}
		}
		// After resetTimer (0.5 s) of rotation, downstream flags are cleared; gears still being
		// driven are marked rotating again on their next tick.
		if (isRotating && GCTools.approachValue(ref resetCounter, resetTimer, deltaTime))
		{
			resetRotationFlags ();
		}
	}
	
	public void resetRotationFlags()
	{
		if (occupiedPeg != null)
		{
			foreach (Peg currPeg in occupiedPeg.nextPegs)
			{			
				if (currPeg.occupant != null && currPeg.occupant.isOnRightPeg())
				{
					((Gear)currPeg.occupant).isRotating = false;
					resetCounter = 0;
				}
			}
		}
	}
	
	public override void setRotation (float rotation) 
	{
		if (rotationEnabled)
		{
			// This gear's angle is scaled by rotationFactor, but the next gear receives the
			// unscaled, negated angle and applies its own factor.
			base.setRotation (rotation * rotationFactor);
			if (nextGearID != string.Empty)
			{
				if (nextGear == null)
				{
					nextGear = scene.getWidgetByPathSafe(nextGearID);
				}
				if (nextGear != null && nextGear.visible && nextGear.ActiveEnabled)
				{
					nextGear.setRotation(-rotation);
				}
			}
			// The script fires only on an exact float match with script_trigger_rotation, and a
			// trigger of 0 turns this off.
			if (scriptTriggerRotation != 0 && rotation == scriptTriggerRotation && scriptID != string.Empty)
			{
				scene.playScript(scriptID);
			}
		}		
	}
	
	public void setNewRotation (float newRotation)
	{
		// This is a relative turn that alternates direction along the chain. A +1° drive turns a
		// neighbour −1° and that neighbour's neighbour +1°, each multiplied by its own
		// rotationFactor.
		base.setRotation (Rotation + newRotation * rotationFactor);
		if (occupiedPeg != null)
		{
			foreach (Peg currPeg in occupiedPeg.nextPegs)
			{
				if (currPeg.occupant != null && currPeg.occupant.isOnRightPeg())
				{
					((Gear)currPeg.occupant).setNewRotation(-newRotation);
					((Gear)currPeg.occupant).isRotating = true;
				}
			}
		}
	}
	
	protected override List<string> getSaveDataProperties()
	{
		List<string> list = base.getSaveDataProperties();
		
		// Adds isWon to the saved properties so the won state is stored with the rest.
		list.Add("isWon");
		
		return list;
	}

	public void skipPuzzle()
	{
		foreach (Widget currChild in parent.getChildren())
		{
			if (currChild is PeggableItem)
			{
				((PeggableItem)currChild).SnapToCorrectPeg();
			}
		}
	}
}
