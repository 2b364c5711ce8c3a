/*
 * Plays one randomly chosen script, taken from the node's script children, in the owning scene.
 * With more than three scripts, it avoids repeating either of the two previous picks.
 */
using UnityEngine;
using System.Collections.Generic;

public class Action_RunRandomScript : GCAction
{
	private bool rutReducer;
	private List<string> scriptIDs = new List<string>();
	private int last = -1;
	private int secondLast = -1;
	
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		
		foreach(GCXmlNode scriptNode in node.getChildren("script"))
		{
			scriptIDs.Add(scriptNode.getAttribute("id"));
		}
		
		// Repeat avoidance only turns on above three scripts; with three or fewer, each pick is
		// independent.
		if(scriptIDs.Count > 3)
		{
			rutReducer = true;
		}
	}
	
	public override void activate()
	{
		base.activate();
		int randomVal = GCTools.getRandomInt(0, scriptIDs.Count);
		
		if(rutReducer)
		{
			// For example, after picks 2 and then 4, any draw of 2 or 4 is redrawn until another
			// index comes up. The history then shifts to 4 and the new pick.
			while(randomVal == last || randomVal == secondLast)
			{
				randomVal = GCTools.getRandomInt(0, scriptIDs.Count);
			}
			secondLast = last;
			last = randomVal;
		}
			
		scene.playScript(scriptIDs[randomVal]);
	}
}
