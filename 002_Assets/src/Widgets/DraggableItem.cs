/*
 * Makes a widget the player can pick up and drag. A press inside its click map starts a drag,
 * which locks global dragging, swaps the cursor and records the grab offset. Pointer moves then
 * reposition the widget by that offset. Release unlocks dragging, restores the cursor and pushes
 * the widget back inside the camera view. The pickup, drag and drop sounds come from XML.
 */
using UnityEngine;
using System;

using System.Collections.Generic;

public class DraggableItem : GhostGameWidget
{
	public bool			dragEnable = true;
	protected Point2D	anchorPoint;
	protected bool		dragging = false;
	protected string	draggingCursor;
	protected string	normalCursor;
	protected AudioClip pickupSound;
	protected AudioClip draggingSound;
	protected AudioClip dropSound;

	/// <summary>
	/// Draggable tool widget.
	/// </summary>
	public DraggableItem()
	{
	}

	public override void initFromXmlNode( GCXmlNode node )
	{
		isClickable = true;
		base.initFromXmlNode( node );
		
		draggingCursor = node.getAttribute( "dragging_cursor", String.Empty );
		normalCursor = cursorID;
		dragEnable = GCTools.stringToBool( node.getAttribute( "draggable" ), true );
		
		// A value of "none" turns the pickup or drop sound off, and a missing attribute falls back
		// to the default clip name.
		if ( node.getAttribute( "pickup_sound" ) != "none" )
			pickupSound = SoundsManager.requestAudioClip( node.getAttribute( "pickup_sound", "ui_grab_item" ) );
		
		if ( !String.IsNullOrEmpty( node.getAttribute( "dragging_sound" ) ) )
			draggingSound = SoundsManager.requestAudioClip( node.getAttribute( "dragging_sound" ) );
		
		if ( node.getAttribute( "drop_sound" ) != "none" )
			dropSound = SoundsManager.requestAudioClip( node.getAttribute( "drop_sound", "ui_drop_item" ) );
	}

	public override bool mouseDown( Point2D mouseLoc )
	{
		if( base.mouseDown( mouseLoc ) )
		{
			if ( Clickmap != null )
			{
				// Without a click map any press the base class accepts starts the drag; with one,
				// the local point must also fall on the map.
				if ( !isPointWithinMap( getLocalMouseLocation( mouseLoc ) ) )
				{
					return false;
				}
			}

			if ( dragEnable && !dragging )
			{
				startDrag( mouseLoc );
				return true;
			}
		}
		return false;
	}

	public override void mouseUp( Point2D mouseLoc )
	{
		base.mouseUp( mouseLoc );
		if ( dragging == true )
		{
			release();
		}
	}

	public override void mouseMove( Point2D mouseLoc )
	{
		if ( dragging == true )
		{
			base.mouseMove( mouseLoc );
			location = mouseLoc - anchorPoint;
			if ( draggingSound != null && !Service_Sound.isPlaying( draggingSound ) )
			{
				Service_Sound.play( draggingSound, SoundType.EFFECT );
			}
		}
	}

	public virtual void startDrag( Point2D mouseLoc )
	{
		Main.instance.DragLocked = true;
		// The grab offset keeps the item from jumping: at location (100, 50) grabbed at (110, 60)
		// the offset is (10, 10), so a pointer at (200, 200) puts it at (190, 190).
		anchorPoint = mouseLoc - location;
		dragging = true;
		cursorID = draggingCursor;

		if ( pickupSound != null )
		{
			Service_Sound.play( pickupSound, SoundType.EFFECT );
		}
	}

	public virtual void release()
	{
		Main.instance.DragLocked = false;
		dragging = false;
		cursorID = normalCursor;

		if ( dropSound != null )
		{
			Service_Sound.play( dropSound, SoundType.EFFECT );
		}

		ClampToScreen();
	}


	protected override List<string> getSaveDataProperties()
	{
		List<string> retVal = base.getSaveDataProperties();
		retVal.Add( "dragEnable" );
		return retVal;
	}
		
	/// <summary>
	/// Ensures you can't drag things off the screen.
	/// It works.  There is text-book documentation about how to use Constraints, however
	/// it doesn't work for things that aren't UIRoot's children.  So we're doing the Constraint
	/// code manually.
	/// </summary>
    public void ClampToScreen()
    {
    	// Bounds are measured relative to the widget itself, then shifted by its local position so
    	// they share the parent's space with the viewport corners below.
    	Bounds			bounds		= NGUIMath.CalculateRelativeWidgetBounds( transform );
    	bounds.center = bounds.center + transform.localPosition;

    	Camera			uiCamera	= Game.current.gameCamera.cachedCamera;
    	// The camera viewport's bottom-left and top-right corners, mapped into the parent's local
    	// space, form the allowed rectangle.
    	Vector3 			min			= transform.parent.InverseTransformPoint( uiCamera.ViewportToWorldPoint( Vector3.zero ) );
    	Vector3 			max			= transform.parent.InverseTransformPoint( uiCamera.ViewportToWorldPoint( new Vector3( 1f, 1f, 0f ) ) );
    	Vector2 			distToCenter;
    	
    	// ConstrainRect returns the offset that moves the bounds inside that rectangle; a zero
    	// offset leaves the location alone.
    	distToCenter = NGUIMath.ConstrainRect(
    		new Vector2( bounds.min.x, bounds.min.y ),
    		new Vector2( bounds.max.x, bounds.max.y ),
    		new Vector2( min.x, min.y ),
    		new Vector2( max.x, max.y )
    	);
    	if ( distToCenter.magnitude > 0f)
		{
        	location.x = location.x + distToCenter.x;
        	location.y = location.y + ( -distToCenter.y );	// flipping y.  not sure why atm.
        }
    }

}
