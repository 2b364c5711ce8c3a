/*
 * Drives one property of one or more named widgets over time from keyframes. The constructor reads
 * the widget paths, the property name, a relative flag and time/value keyframes into a GraphMap.
 * applyTimeIndex looks up each widget, reads the map's value at the given time and writes it to
 * the chosen property. At time index 0 it records each widget's starting alpha, location, size and
 * rotation, which relative mode adds to the map value. getMaxTimeIndex gives the map's largest
 * keyframe time, which Script uses to find its length.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ScriptContext 
{
	private PT				   parameterType;			// The property that we should affect
	private List<string>	   widgets = new List<string>();		// The widget that we should 'take control' of.
	private Scene			   scene;
	private GraphMap		   progressionMap;
	private Widget			   widget;
	private bool			   bRelative;
	
	/// <summary>
	/// takes in a xml node and creates a new context
	/// with all the appropriate properties assigned
	/// </summary>
	public ScriptContext(GCXmlNode node, Scene scene)
	{
		// The widget attribute is a comma-separated list of widget paths, and every path gets the
		// same property curve.
		widgets = GCTools.csvToStringList(node.getAttribute("widget"));
		this.scene = scene;
		bRelative  = GCTools.stringToBool(node.getAttribute("relative"), false);
		// An unknown parameter name becomes PT.INVALID, which matches no branch in applyTimeIndex,
		// so the context then changes nothing.
		parameterType = stringToParameterType(node.getAttribute("parameter"));

		progressionMap = new GraphMap();

		foreach(GCXmlNode keyframeNode in node.getChildren("keyframe"))
		{
			float time = GCTools.stringToFloat(keyframeNode.getAttribute("time"));
			float val  = GCTools.stringToFloat(keyframeNode.getAttribute("value"));

			progressionMap.addPoint(new Point2D(time, val));
		}
	}
	
	//----------------------------------------------------------
    // Purpose: goes to the current position in the progression map
    // and sets the object's property to that value
	//----------------------------------------------------------
	public void applyTimeIndex(float timeIndex) 
	{
		if (widgets.Count > 0)
		{
			foreach(string w in widgets)
			{
				// Widgets are looked up by path on every call, and any path that resolves to
				// nothing is skipped without a message; the field holds only the last widget
				// looked up.
				this.widget = scene.getWidgetByPath(w);
				if (widget != null)
				{
					//special handling for first time
					if (timeIndex == 0)
					{
						// The starting values are captured only when timeIndex is exactly 0, as
						// Script.play arranges; relative mode adds the map value to these values.
						widget.InitialAlpha = widget.alpha;
						widget.InitialLocation.copyFrom(widget.location);
						widget.InitialSize.copyFrom(widget.size);
						widget.InitialRotation = widget.getRotation();
					}
					
					// Relative X with a map value of 20 on a widget whose starting x is 100 gives
					// x = 120; without the relative flag x becomes 20.
					float curVal = progressionMap.getY(timeIndex);
					
					if (parameterType == PT.ALPHA)  
					{
						if (bRelative == true)
							curVal += widget.InitialAlpha;
						
						widget.setAlpha(curVal);
					}
					
					else if (parameterType == PT.X) 
					{
						if (bRelative == true)
							curVal += widget.InitialLocation.x;
						// A new Point2D is built that keeps the other coordinate, so only the
						// animated axis changes.
						widget.location = new Point2D(curVal, widget.location.y);
					}
					else if (parameterType == PT.Y) 
					{
						if (bRelative == true)
							curVal += widget.InitialLocation.y;
						widget.location = new Point2D(widget.location.x, curVal);
					}
					else if (parameterType == PT.WIDTH)
					{
						if (bRelative == true)
							curVal += widget.InitialSize.x;
						widget.size	= new Point2D(curVal, widget.size.y);
					}
					else if (parameterType == PT.HEIGHT)
					{
						if (bRelative == true)
							curVal += widget.InitialSize.y;
						widget.size = new Point2D(widget.size.x, curVal);
					}
					else if (parameterType == PT.ROTATION)
					{
						if (bRelative == true)
							curVal += widget.InitialRotation;
						widget.setRotation(curVal);
					}
					else if (parameterType == PT.AMBIENTLIGHT)
					{
					    // Ambient light ignores the relative flag and sets the scene lighting once
					    // per resolved widget, so it needs at least one widget path that resolves.
					    scene.setLighting(curVal);
					}
				}
			}
		}
	}
	
	//----------------------------------------------------------
    // Purpose: parses a string into the Parameter enum
	//----------------------------------------------------------
	protected static PT stringToParameterType(string input)
	{
		// Upper-casing makes the match case-insensitive, so "alpha" maps to ALPHA.
		input = input.ToUpper();
		
		switch(input)
		{
			case "ALPHA":				return PT.ALPHA;
			case "AMBIENTLIGHT":		return PT.AMBIENTLIGHT;
			case "HEIGHT":				return PT.HEIGHT;
			case "ROTATION":			return PT.ROTATION;
			case "WIDTH":				return PT.WIDTH;
			case "X":					return PT.X;
			case "Y":					return PT.Y;
		}
		
		// An unmatched name is only logged, not raised as an error, and falls through to INVALID.
		Debug.Log("Couldn't find an enum value for '" + input + "'");
		return PT.INVALID;
	}
	
	public float getMaxTimeIndex()
	{
		return progressionMap.getMaxX();
	}
}
