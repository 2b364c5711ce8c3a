/*
 * Runs a gem-swapping puzzle across the GemSwap slots that share its parent. Clicking a slot calls
 * Select, which marks the slot with an effect and highlights the gems in its LinkedSlots. A later
 * click on a linked slot goes through AttemptSwapWith, which swaps the two gems. The winning
 * script runs when every slot holds a gem of its own group. SkipPuzzle reaches that state through
 * forced swaps.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class GemManager : GhostGameWidget
{
	List<GemSwap> Slots = new List<GemSwap>();
	
	string winningScript;
	
	GameObject selectedEffect;
	string selectedEffectName;
	public GemSwap Selected;
	
	public GemManager ()
	{}
	public override void initFromXmlNode (GCXmlNode node)
	{
		base.initFromXmlNode(node);
		winningScript = node.getAttribute("winning_script");
		selectedEffectName = node.getAttribute("selected_effect");
	}
	
	public override void postInit ()
	{
		base.postInit ();
		foreach (Widget currWidget in parent.getChildren())
		{
			if ( currWidget is GemSwap )
			{
				Slots.Add((GemSwap)currWidget);
			}
		}
	}
		
	public void Select ( GemSwap target )
	{
		if ( selectedEffect != null )
		{
			DestroyObject(selectedEffect);
			selectedEffect = null;
		}
		// Must run before Selected changes, since clearHighlights walks the previous selection's
		// links.
		clearHighlights();
		Selected = target;		
		
		if (!string.IsNullOrEmpty(selectedEffectName))
		{
			UnityEngine.Object obj = myBundleManager.loadPrefabFromAssetBundle(selectedEffectName);
			if (obj != null)
			{
				selectedEffect = (GameObject)Instantiate(obj);
				selectedEffect.transform.position = Selected.transform.position;
				selectedEffect.transform.parent = Selected.transform;
			}
		}
		highlightLinks();
	}
	
	public bool AttemptSwapWith ( GemSwap target, bool forceSwap )
	{
		if (Selected != null)
		{
			if ( Selected.LinkedSlots.Contains( target ) || forceSwap )
			{
				clearHighlights();
				if ( selectedEffect != null )
				{
					DestroyObject(selectedEffect);
					selectedEffect = null;
				}
				
				// Moves the target's gem into the selected slot; the Gem.CurrentSlot setter sends
				// the selected slot's gem back to the target.
				target.CurrentGem.CurrentSlot = Selected;
				if ( CheckWin() && !string.IsNullOrEmpty(winningScript) )
				{
					Service.get<Service_Scripting>().runScript(winningScript);
				}

				clearHighlights();
				ClearSelection();
				return true;
			}
		}
		return false;
	}

	public void ClearSelection()
	{
		Selected = null;
		if ( selectedEffect != null )
		{
			DestroyObject(selectedEffect);
			selectedEffect = null;
		}
	}
	private void highlightLinks()
	{
		if ( Selected == null )
		{
			return;
		}
		
		foreach ( GemSwap slot in Selected.LinkedSlots )
		{
			slot.CurrentGem.highlight();
		}
	}
	
	public void clearHighlights()
	{
		if ( Selected == null )
		{
			return;
		}
		
		foreach ( GemSwap slot in Selected.LinkedSlots )
		{
			slot.CurrentGem.clearHighlight();
		}
	}
	
	private bool CheckWin ()
	{
		bool result = true;
		foreach ( GemSwap slot in Slots )
		{
			if ( !slot.isCorrect() )
			{
				result = false;
			}
		}
		return result;
	}

	public void SkipPuzzle()
	{
		// Gems are listed first because each forced swap changes which gem a slot holds. For each
		// misplaced gem, its slot is selected and force-swapped with the first slot of the gem's
		// group that holds a gem of another group.
		List<Gem> currList = new List<Gem>();
		foreach (GemSwap currCompleter in Slots)
		{
			currList.Add(currCompleter.CurrentGem);
		}
		
		foreach (Gem currCell in currList)
		{
			if (currCell.GemGroup != currCell.CurrentSlot.GemGroup)
			{
				foreach (GemSwap currGoal in Slots)
				{
					if (currGoal.CurrentGem.GemGroup != currGoal.GemGroup && currGoal.GemGroup == currCell.GemGroup)
					{
						Select(currCell.CurrentSlot);
						AttemptSwapWith(currGoal, true);
						break;

					}
				}
			}
		}
	}
}
