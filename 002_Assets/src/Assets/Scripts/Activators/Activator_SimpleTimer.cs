using UnityEngine;

public class Activator_SimpleTimer : Activator
{
	private float delay;	// How many seconds before we fire up the activator
	private float value;
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
				
		// first_delay applies only to the first countdown. With delay 10 and first_delay 2, it
		// fires at 2, 12, 22 seconds.
		value = delay = GCTools.stringToFloat(node.getAttribute("delay"));
		
		// setup a different value for the first firing
		if (node.getAttribute("first_delay") != string.Empty)
		{
			value = GCTools.stringToFloat(node.getAttribute("first_delay"));
		}		
	}
	
	public override void localUpdate(float deltaTime)
	{
		if (!ActiveEnabled) return;
		
		if (GCTools.approachValue(ref value, 0, deltaTime))
		{
			activate();
			
			if (singleUse) 
			{
				// This also disables the timer when activation was rejected, so a rejected
				// single-use timer never fires.
				ActiveEnabled = false;
			}
			else	// if it's not singleUse, start the timer back up
			{
				value = delay;
			}
		}
	}
}
