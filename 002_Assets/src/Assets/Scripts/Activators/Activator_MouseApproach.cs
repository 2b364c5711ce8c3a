/*
 * Runs its enter scripts when the mouse comes within radius of the widget's location and its exit
 * scripts when the mouse moves beyond exitRadius; entered records which side the mouse is on.
 */
using UnityEngine;

public class Activator_MouseApproach : Activator
{
	protected float radius;
	protected float exitRadius;
	
	protected string onEnterScript;
	protected string onExitScript;
	
	protected string globalOnEnterScript;
	protected string globalOnExitScript;
	
	protected bool entered;
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
			
		onEnterScript 	  = node.getAttribute("entry_script", string.Empty);
		onExitScript 	  = node.getAttribute("exit_script",  string.Empty);
		
		globalOnEnterScript = node.getAttribute("global_entry_script", string.Empty);
		globalOnExitScript  = node.getAttribute("global_exit_script",  string.Empty);
		
		radius 			  = GCTools.stringToFloat(node.getAttribute("radius"));
		// An exit radius of 0, or none given, means it leaves at the same radius. A larger exit
		// radius adds a dead band: with radius 50 and exit radius 80, it enters at 50 or less but
		// leaves only beyond 80.
		exitRadius		  = GCTools.stringToFloat(node.getAttribute("exit_radius", "0"));
		if (exitRadius == 0)
			exitRadius = radius;
		
	}
	
	public override void mouseMove(Point2D location)
	{
		base.mouseMove(location);
		
		if (!ActiveEnabled)
			return;
		
		float dist = location.getDistanceTo(this.location);
		if (dist <= radius)
		{
			if (entered == false)
			{
				// Swapping the script ids before activate makes the base class run the enter or
				// exit scripts. entered flips even when activate refuses to fire.
				scriptID = onEnterScript;
				globalScriptID = globalOnEnterScript;
				activate();
				entered = true;
			}
		}
		else if (dist > exitRadius)
		{
			if (entered)
			{
				scriptID = onExitScript;
				globalScriptID = globalOnExitScript;
				activate();
				entered = false;
			}
		}
	}
}
