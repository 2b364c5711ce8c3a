using System.Collections.Generic;

/// <summary>
/// Fade our self in or out at the given property.
/// </summary>

public class FadingWidget : GhostGameWidget
{
	private float fadeDuration;
	public bool fadeFlag = true; // Is the fade type In(true) or Out(false)
	public float alphaVal = 1.0f; // What the object must start with be, try to have widgets start with visible = false and fadeflag = false unless otherwise needed
	
	public FadingWidget() : base()
	{
	}
	
	public override void initFromXmlNode( GCXmlNode node )
	{
		base.initFromXmlNode( node );

		fadeDuration = GCTools.stringToFloat(node.getAttribute("fade_duration", "1"));

		// The starting alpha matches the starting visibility, so no fade plays on load.
		if (visible)
		{
			fadeFlag = true;
			alphaVal = 1.0f;
			setAlpha(alphaVal);
		}
		else
		{
			fadeFlag = false;
			alphaVal = 0.0f;
			setAlpha(alphaVal);
		}
	}

	public override void localUpdate(float deltaTime)
	{
		base.localUpdate(deltaTime);
		if (visible)
		{
			if (fadeFlag)
			{
				// Each frame moves alpha toward its target by deltaTime / fadeDuration. With
				// fade_duration 2 and a 0.016 s frame, that is 0.008.
				GCTools.approachValue(ref alphaVal, 1.0f, deltaTime / fadeDuration);
			}
			else
			{
				GCTools.approachValue(ref alphaVal, 0.0f, deltaTime / fadeDuration);
			}
			setAlpha(alphaVal);
		}
		else
		{
			setAlpha(0.0f);
		}
	}

	internal void fadeOut()
	{
		fadeFlag = false;
		// Both fades set visible, so localUpdate keeps animating. A faded-out widget stays visible
		// at alpha 0.
		visible = true;
	}
	
	internal void fadeIn()
	{
		fadeFlag = true;
		visible = true;
	}
	
	protected override List<string> getSaveDataProperties()
	{
		List<string> retVal = base.getSaveDataProperties();
		retVal.Add( "fadeFlag" );
		return retVal;
	}
	
	public override void postApplyState()
	{
		base.postApplyState();
		// Only fadeFlag is saved, so a restored widget jumps to the end state of its fade without
		// animating.
		if (!fadeFlag)
		{
			visible = false;
			alphaVal = 0.0f;
		}
		else
		{
			visible = true;
			alphaVal = 1.0f;
		}
		setAlpha(alphaVal);
	}
}
