/*
 * Gem piece that sits in a GemSwap slot and copies that slot's location every frame. Assigning
 * CurrentSlot performs a swap: the gem already in the target slot moves into this gem's old slot.
 * A gem can also show a highlight prefab while it is linked to the selected slot.
 */
using UnityEngine;
using System;


public class Gem : GhostGameWidget
{
	GemSwap _currentSlot;
	string startingSlotID;
	
	public int GemGroup;
	
	public GameObject highlightEffect;
	public string highlightEffectName;
	
	public Gem()
	{}
	
	public GemSwap CurrentSlot
	{
		get 
		{
			return _currentSlot;
		}
		set
		{
			// Example: with A in S1 and B in S2, setting A.CurrentSlot = S2 sets S1.CurrentGem = B
			// and B's slot to S1, with no further swap since S1 already holds B, then
			// S2.CurrentGem = A. The old slot must already be set whenever the target is occupied.
			if ( value.CurrentGem != this ) 
			{
				if ( value.CurrentGem != null )
				{
					_currentSlot.CurrentGem = value.CurrentGem;
					_currentSlot.CurrentGem.CurrentSlot = _currentSlot;
				}
				
				value.CurrentGem = this;
			}
			_currentSlot = value;
		}
	}
	
	public override void initFromXmlNode (GCXmlNode node)
	{
		GemGroup = GCTools.stringToInt(node.getAttribute("group", "0"));
		startingSlotID = node.getAttribute("slot");
		highlightEffectName = node.getAttribute("highlight_effect");
		base.initFromXmlNode(node);
	}
	
	public override void postInit ()
	{
		base.postInit ();
		Widget temp = parent.getChild( startingSlotID );
		if ( temp != null && temp is GemSwap )
		{
			CurrentSlot = (GemSwap)temp;
			CurrentSlot.isCorrect();
		}
	}
	
	public override void localUpdate (float deltaTime)
	{
		base.localUpdate (deltaTime);
		location = CurrentSlot.location;
	}
	
	public void highlight()
	{
		if (!string.IsNullOrEmpty(highlightEffectName))
		{
			UnityEngine.Object obj = myBundleManager.loadPrefabFromAssetBundle(highlightEffectName);
			if (obj != null)
			{
				highlightEffect = (GameObject)Instantiate(obj);
				highlightEffect.transform.position = transform.position;
				highlightEffect.transform.parent = transform;
			}
		}
	}
	
	public void clearHighlight()
	{
		if ( highlightEffect != null )
		{
			DestroyObject( highlightEffect );
			highlightEffect = null;
		}
	}
}
