/*
 * Implements a rotatable puzzle dial set up from XML. In click mode each press turns it one snap
 * step; in drag mode it follows the pointer's angle around its location and snaps to the nearest
 * step on release. postInit gathers sibling dials as friends and picks out the linked ones named
 * in the links list, and turns of this dial are copied onto those links. Snaps from user input ask
 * a parent DialWorkspace to check the win, and once hasWon is set the dial ignores input.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Dial : GhostGameWidget
{
	/// <summary>
	/// Step size in degrees, 45 unless the XML sets snap_angle; snapped rotations are multiples of
	/// it.
	/// </summary>
	protected float			snapAngle = 0f;
	internal bool			drag = false;
	internal Point2D		clickAngle;
	internal float			oldRotation = 0;
	internal float			oldRot = 0;
	/// <summary>
	/// Net count of pointer passes across the ±180° seam during one drag, which DialWatch turns
	/// into whole extra turns.
	/// </summary>
	internal int			rotCount = 0;
	internal float			winningAngle = 0;
	internal bool			randomize = false;
	internal bool			mouseFlag = false;
	internal bool			someoneElseMouseFlag = false;
	internal bool			canHighlight = false;
	public bool				hasWon = false;
	internal bool			playedMouseoverSound = false;
	internal string			grabbedCursor = string.Empty;			
	internal string			originalSprite = null;
	internal string 		highlightSprite = null;
	internal List<Dial>		friends = null;
	internal List<Dial>		links = null;
	internal List<string>	linkIDs = null;
	internal AudioClip movingSound;
	internal AudioClip letGoSound;
	internal AudioClip selectSound;

	public Dial()
	{
	}

	public override void initFromXmlNode( GCXmlNode node )
	{
		isClickable = true;
		snapAngle = GCTools.stringToFloat( node.getAttribute( "snap_angle", "45" ) );
		drag = GCTools.stringToBool( node.getAttribute( "drag", "false" ) );
		winningAngle = GCTools.stringToFloat( node.getAttribute( "winning_angle", "0" ) );
		randomize = GCTools.stringToBool( node.getAttribute( "randomize", "true" ) );
		grabbedCursor = node.getAttribute( "cursor_grab" );
		if ( !String.IsNullOrEmpty( node.getAttribute( "texture_highlight" ) ) )
		{
			highlightSprite = GCTools.getSpriteNameFromTextureName( node.getAttribute( "texture_highlight" ) );
		}
		originalSprite = spriteID;
		linkIDs = GCTools.csvToStringList( node.getAttribute( "links" ) );
		selectSound = SoundsManager.requestAudioClip( node.getAttribute( "sound_select", "ui_button_highlight" ) );
		letGoSound = SoundsManager.requestAudioClip( node.getAttribute( "sound_drop", "ui_drop_item" ) );
		movingSound = SoundsManager.requestAudioClip( node.getAttribute( "sound_move", "ui_button_click" ) );

		base.initFromXmlNode( node );
	}

	public override void postInit()
	{
		base.postInit();
		friends = new List<Dial>();
		links = new List<Dial>();

		foreach ( Widget sibling in parent.getChildren() )
		{
			// Friends are every other Dial under the same parent, and links are the friends whose
			// id appears in the links attribute, so a dial cannot link to itself.
			if ( sibling is Dial && sibling != this )
			{
				friends.Add( (Dial)sibling );
				if ( linkIDs.Contains( sibling.id ) )
				{
					links.Add( (Dial)sibling );
				}
			}
		}

		if ( randomize )
		{
			// Snapped without a win check, so the random starting pose cannot end the puzzle.
			SnapToAngle( UnityEngine.Random.Range( 0f, 359f ), false );
		}
	}

	public override bool mouseDown( Point2D mouseLoc )
	{
		if( !base.mouseDown( mouseLoc ) )
		{
			return false;
		}
		
		if ( hasWon )
		{
			return false;
		}

		Point2D local = getLocalMouseLocation( mouseLoc );
		if ( isPointWithinMap( local ) )
		{
			if ( drag )
			{
				Main.instance.DragLocked = true;
				mouseFlag = true;
				// Records the grab vector and the rotation at press time; mouseMove adds the total
				// change in pointer angle to this base rather than adding small steps.
				clickAngle = mouseLoc - location;
				oldRotation = Rotation;
				oldRot = 0;
				rotCount = 0;

				if ( movingSound != null )
				{
					Service_Sound.play( movingSound, SoundType.EFFECT );
				}

				// Friends store their rotation too, and this gives linked dials the base that
				// mouseMove adds the shared delta to.
				foreach ( Dial friend in friends )
				{
					friend.someoneElseMouseFlag = mouseFlag;
					friend.oldRotation = friend.Rotation;
				}
			}
			else
			{
				SnapToAngle( Rotation + snapAngle, true );
				foreach ( Dial link in links )
				{
					link.SnapToAngle( link.Rotation + snapAngle, true );
				}
			}
			return true;
		}
		return false;
	}

	public override void mouseUp( Point2D mouseLoc )
	{
		base.mouseUp( mouseLoc );
		if ( !ActiveEnabled || !visible || hasWon )
		{
			return;
		}

		if ( mouseFlag )
		{
			Main.instance.DragLocked = false;
			mouseFlag = false;
			SnapToAngle( Rotation, true );
			foreach ( Dial link in links )
			{
				link.SnapToAngle( link.Rotation, true );
			}
			foreach ( Dial friend in friends )
			{
				friend.someoneElseMouseFlag = mouseFlag;
			}

			if ( letGoSound != null )
			{
				Service_Sound.play( letGoSound, SoundType.EFFECT );
			}
		}
	}

	public override void mouseMove( Point2D mouseLocation )
	{
		base.mouseMove( mouseLocation );
		if ( !ActiveEnabled || !visible || hasWon )
		{
			return;
		}

		if ( mouseFlag )
		{
			Point2D mouse = mouseLocation - location;
			float oldAngle = ( Mathf.Atan2( clickAngle.x, clickAngle.y ) ) * 180 / Mathf.PI;
			float currentAngle = ( Mathf.Atan2( mouse.x, mouse.y ) ) * 180 / Mathf.PI;
			// A jump from above 90 to below -90, or the reverse, means the pointer crossed the
			// ±180 seam, so rotCount moves by one turn.
			if ( oldRot > 90 && currentAngle < -90 )
			{
				rotCount--;
			}
			if ( oldRot < -90 && currentAngle > 90 )
			{
				rotCount++;
			}
			oldRot = currentAngle;
			// Example: grabbed at 30°, pointer now at 10°, so delta is 20 and the dial shows
			// oldRotation + 20; linked dials get the same delta on their own base.
			float delta = oldAngle - currentAngle;
			float tempAngle = oldRotation + delta;
			if ( movingSound != null && Rotation != tempAngle && !Service_Sound.isPlaying( movingSound ) )
			{
				Service_Sound.play( movingSound, SoundType.EFFECT );
			}
			SetDialRotation( tempAngle, delta );
			foreach ( Dial link in links )
			{
				link.setRotation( link.oldRotation + delta );
			}
		}
	}

	public virtual void SetDialRotation( float angle, float deltaAngle )
	{
		setRotation( angle );
	}

	public override string getMouseCursor( Point2D location )
	{
		if ( !ActiveEnabled || !visible || hasWon )
		{
			return base.getMouseCursor( location );
		}

		if ( mouseFlag )
		{
			return grabbedCursor;
		}
		else if ( someoneElseMouseFlag )
		{
			return grabbedCursor;
		}

		return base.getMouseCursor( location );
	}

	public virtual void SnapToAngle( float angle, bool checkWin )
	{
		// Normalises into 0–360: -30 becomes 330 and 370 becomes 10, while -360 gives 360, which
		// the check below turns into 0.
		if ( angle < 0 )
		{
			angle = 360 - ( Mathf.Abs( angle ) % 360 );
		}
		else
		{
			angle = Mathf.Abs( angle ) % 360;
		}
		// With a 45° snap, 330 / 45 = 7.33 rounds to 7, giving 315; 350 rounds to 8, giving 360,
		// which is reset to 0.
		setRotation( Mathf.Round( angle / snapAngle ) * snapAngle );
		if ( Rotation == 360 )
			setRotation( 0 );
		if ( parent is DialWorkspace )
		{
			if ( checkWin )
			{
				 ( (DialWorkspace)parent ).CheckWin();
			}
		}
	}

	/// <summary>
	/// Exact equality can match because snapped rotations are exact step multiples from 0 to below
	/// 360, so winningAngle must be one of those values.
	/// </summary>
	public bool CheckWin()
	{
		return winningAngle == Rotation;
	}

	public override void localUpdate( float deltaTime )
	{
		debugClickbox = true;
		base.localUpdate( deltaTime );
	}

	protected override List<string> getSaveDataProperties()
	{
		List<string> retVal = base.getSaveDataProperties();
		retVal.Add( "hasWon" );
		return retVal;
	}
}
