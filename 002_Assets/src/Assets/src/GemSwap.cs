/*
 * Clickable slot of the gem-swapping puzzle. initFromXmlNode keeps the link child nodes, and
 * postInit resolves them to sibling GemSwaps and finds the sibling GemManager, so slots and
 * manager must share a parent. Clicks are passed to the manager as select, deselect or swap.
 * isCorrect compares the held gem's group with the slot's group and shows or removes a prefab
 * effect to match.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class GemSwap : GhostGameWidget
{
	public Gem CurrentGem;
	public GameObject highlightEffect;
	public string highlightEffectName;
	public GemManager Manager;
	public int GemGroup;
	public List<GemSwap> LinkedSlots = new List<GemSwap>();
	private List<GCXmlNode> linkNodes = new List<GCXmlNode>();

	public GemSwap()
	{}
	
	public override void initFromXmlNode (GCXmlNode node)
	{
		isClickable = true;
		foreach ( GCXmlNode childNode in node.getChildren() )
		{
			if ( childNode.name == "link" )
			{
				linkNodes.Add( childNode );
			}
		}
		highlightEffectName = node.getAttribute("highlight_effect");
		GemGroup = GCTools.stringToInt(node.getAttribute("group", "0"));
		base.initFromXmlNode(node);
	}
	
	public override void postInit ()
	{
		base.postInit ();
		GemSwap temp;
		foreach ( GCXmlNode node in linkNodes )
		{
			// Ids that match no sibling, or a sibling that is not a GemSwap, are skipped. Links
			// are one-way unless the other slot lists this one too.
			temp = parent.getChild( node.getAttribute("id") ) as GemSwap;
			if ( temp != null )
			{
				LinkedSlots.Add( temp );
				temp = null;
			}
		}
		
		foreach (Widget currWidget in parent.getChildren())
		{
			if (currWidget is GemManager)
			{
				Manager = (GemManager)currWidget;
				break;
			}
		}
	}
	
	public override bool mouseDown (Point2D mouseLoc)
	{
		// There's no selection in progress, just start the selection.
		if ( Manager.Selected == null )
		{
			Manager.Select( this );
		}
		// Double click, remove highlights and selector
		else if (Manager.Selected == this)
		{
			Manager.clearHighlights();
			Manager.ClearSelection();
		}
		// A selection is in progress, see if we can
		// * trigger the swap
		// * If we can't do that, just change the selection.
		else if ( !(Manager.AttemptSwapWith( this, false ) ) )
		{
			Manager.Select( this );
		}
		return base.mouseDown (mouseLoc);
	}

	public bool isCorrect()
	{
		if (CurrentGem.GemGroup == GemGroup)
		{
			// The effect is created only once, and later correct checks reuse it.
			if (highlightEffect == null && !string.IsNullOrEmpty(highlightEffectName))
			{
				UnityEngine.Object obj = myBundleManager.loadPrefabFromAssetBundle(highlightEffectName);
				if (obj != null)
				{
					highlightEffect = (GameObject)Instantiate(obj);
					highlightEffect.transform.position = transform.position;
					highlightEffect.transform.parent = transform;
				}
			}
			return true;
		}
		clearHighlight();
		return false;
	}
	
	public void clearHighlight()
	{
		if (highlightEffect != null)
		{
			DestroyObject(highlightEffect);
			highlightEffect = null;
		}
	}
	
	public override void localUpdate (float deltaTime)
	{
		base.localUpdate (deltaTime);
		// Only while an effect exists is the slot's GameObject shown or hidden to match
		// ActiveEnabled.
		if ( highlightEffect != null )
		{
			gameObject.SetActive(ActiveEnabled);
		}
	}
}
