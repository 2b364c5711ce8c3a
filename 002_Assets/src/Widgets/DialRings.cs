/*
 * A Dial variant that records its depth after postInit and lowers it by 100 from that value when a
 * drag-mode press lands within its click map.
 */
using UnityEngine;

public class DialRings : Dial
{
	private float originalZDepth;
	
	public DialRings()
	{
		
	}

	public override void initFromXmlNode( GCXmlNode node )
	{
		base.initFromXmlNode( node );
	}
	public override void postInit()
	{
		base.postInit();
		originalZDepth = depth;
	}

	public override bool mouseDown( Point2D mouseLoc )
	{
		base.mouseDown( mouseLoc );
		if ( hasWon )
		{
			return false;
		}
		
		if ( isPointWithinMap( mouseLoc ) )
		{
			if ( drag )
				depth = originalZDepth - 100;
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
			depth = originalZDepth;
	}

}
