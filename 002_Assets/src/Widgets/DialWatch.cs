/*
 * A watch hand that, while dragged, also turns a second hand found by name among its siblings. The
 * second hand moves by the drag angle times a move ratio, much like geared clock hands.
 */
using UnityEngine;

public class DialWatch : Dial
{
	private DialWatch otherHand = null;
	private string otherHandName = null;
	private float moveRatio;

	public DialWatch()
    {
    }

    public override void initFromXmlNode( GCXmlNode node )
    {
		base.initFromXmlNode( node );
		otherHandName = node.getAttribute( "otherHand_Name" );
		moveRatio = GCTools.stringToFloat( node.getAttribute( "otherHand_MoveRatio" ) );
    }

	public override void postInit()
	{
		base.postInit();
		foreach ( Widget sibling in parent.getChildren() )
		{
			if ( sibling is DialWatch && sibling.name == otherHandName )
			{
				otherHand = ( (DialWatch)sibling );
			}
		}
	}

	public override bool mouseDown( Point2D mouseLoc )
	{
		if ( base.mouseDown( mouseLoc ) )
		{
			// The other hand's rotation at press time is the base that the geared movement is
			// added to.
			otherHand.oldRotation = otherHand.Rotation;
			return true;
		}
		return false;
	}

	public override void mouseUp( Point2D mouseLoc )
	{
		if ( !ActiveEnabled || !visible || hasWon )
		{
			return;
		}

		// Checked before base.mouseUp, which clears mouseFlag; on release the other hand is
		// snapped without its own win check.
		if ( mouseFlag )
		{
			otherHand.SnapToAngle( otherHand.Rotation, false );
		}
		base.mouseUp( mouseLoc );
	}

	public override void SetDialRotation( float angle, float deltaAngle )
	{
		base.SetDialRotation( angle, deltaAngle );
		// Whole turns count too: with ratio 0.5, a 90° drag after one full turn moves the other
		// hand (90 + 360) × 0.5 = 225°.
		otherHand.setRotation( otherHand.oldRotation + ( deltaAngle + ( rotCount * 360 ) ) * moveRatio );
	}

	public override void SnapToAngle( float angle, bool checkWin )
	{
		if ( angle < 0 )
		{
			angle = 360 - ( Mathf.Abs( angle ) % 360 );
		}
		else
		{
			angle = Mathf.Abs( angle ) % 360;
		}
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
		base.SnapToAngle( angle, checkWin );
	}

	public override void localUpdate( float deltaTime )
	{
		base.localUpdate( deltaTime );
	}

}
