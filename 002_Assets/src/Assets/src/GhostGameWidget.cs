/*
 * Base widget for the game's scene objects. It adds an XML enabled flag (default true), recursive
 * drop handling for dragged inventory items, and creation of widget components from a type name.
 */
using UnityEngine;
using System;


public class GhostGameWidget : Widget
{
	public GhostGameWidget()
		: base()
	{} 
	
	public override void initFromXmlNode ( GCXmlNode node )
	{
		base.initFromXmlNode( node );
		ActiveEnabled = GCTools.stringToBool( node.getAttribute("enabled"), true );
	}
	
	public virtual bool dropItem( Point2D location, InventoryItem item)
	{
		if (item is InventoryCache)
		{
			InventoryCache cache = (InventoryCache)item;
			if (cache.count < cache.max)
			{
				GuiManager.current.Dragger.drop();
				Service.get<Service_GlobalScripting>().runScript("cache_item_fail");
				return false;
			}
		}
		// Each child must be a GhostGameWidget, or the foreach cast throws. The drop goes to the
		// first child that is enabled, clickable and under the point, and that is visible or does
		// not ignore clicks when invisible. The point must also fall inside its clickmap (when it
		// has a graphic) and its click radius, and the child must accept the item in its own local
		// coordinates.
		foreach ( GhostGameWidget child in children )
		{
			bool enabled = child.ActiveEnabled;
			if (enabled && child.isPointWithinBounds( location ) && child.isClickable)
			{
				if (child.visible || !child.ignoreMouseWhenInvisible)
				{
					Point2D loc = child.getLocalMouseLocation( location );
					if ( child.Clickmap != null && (child.hasSprite || child.hasTexture) && !child.isPointWithinMap(loc))
					{
						continue;
					}
					else if ( child.clickRadius != 0 && !child.isClickWithinRadius(loc))
					{
						continue;
					}

					if ( child.dropItem( loc, item ) )
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	
	public static GhostGameWidget createDynamicWidget ( string typeName )
	{
		GameObject temp = null;
		try
		{
			// An empty name and any casing of "widget" both map to GhostGameWidget. A null name
			// throws at ToLower and ends in the general catch, returning null.
			if ( typeName == string.Empty )
			{
				typeName = "GhostGameWidget";
			}
			if ( typeName.ToLower() == "widget" )
			{
				typeName = "GhostGameWidget";
			}
			
			temp = new GameObject();
			if( temp == null )
			{
				Debug.Log( "GameObject for GhostGameWidget failed to create!" );
			}
			GhostGameWidget widget = (GhostGameWidget)temp.AddComponent(System.Type.GetType(typeName));
			if ( widget == null )
			{
				Debug.Log("Component type '" + System.Type.GetType(typeName) + "' for GhostGameWidget failed to create!");
			}
			return widget;
		}
		catch ( InvalidCastException )
		{
			Debug.LogError( "Failed to create instance of widget '" + typeName + "' due to a failed cast" );
			Destroy( temp );
		}
		catch ( Exception ) // put after so we can try to get the specific exception info first
		{
			Debug.LogError( "Failed to create instance of widget '" + typeName + "'" );
			Destroy( temp );
		}
		return null;
	}
	
	public string getTextureName()
	{
		if ( material != null && material.mainTexture != null)
		{
			return material.mainTexture.name;
		} 
		return string.Empty;
	}
	
	public Texture2D getTexture()
	{
		if ( graphic != null && ( graphic is UITexture ) )
		{
			return ((UITexture)graphic).mainTexture as Texture2D;
		} 
		return null;
	}
}
