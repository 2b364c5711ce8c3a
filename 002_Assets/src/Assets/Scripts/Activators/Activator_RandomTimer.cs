/*
 * Fires again and again at random intervals between the bounds of its interval_range attribute. It
 * picks a new interval each time the timer runs out and does not count down while disabled.
 */
using System;
using UnityEngine;
using System.Collections.Generic;



public class Activator_RandomTimer : Activator
{
		private float intervalMax;
		private float intervalMin;
		private float interval;
	
		public override void initFromXmlNode(GCXmlNode node)
		{
			
			base.initFromXmlNode(node);
							
			// interval_range is split on "-", with the minimum first: "2-5" gives a minimum of 2
			// and a maximum of 5.
			List<string> range = GCTools.csvToStringList(node.getAttribute("interval_range"), "-");
			
			intervalMax 			= GCTools.stringToFloat(range[1]);
			intervalMin 			= GCTools.stringToFloat(range[0]);
	
			resetTimer();
		}
	
		public override void localUpdate(float deltaTime) 
		{
			
			if (!ActiveEnabled) return;
			
			if (GCTools.approachValue(ref interval, 0.0f, deltaTime))
			{
				
				resetTimer();
				activate();
			}
		}
	
		private void resetTimer()
		{
				
				interval = GCTools.getRandomFloat(intervalMin, intervalMax);			
		}
}
