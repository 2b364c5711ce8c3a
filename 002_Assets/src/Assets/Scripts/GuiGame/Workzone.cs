using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Workzone:
/// If a dragged object is dropped on a workzone, and it uses the
/// correct icon then the workzoneScript is fired. (use drop the player certain objects in certain spots)
/// </summary>
public class Workzone : Target 
{
	private string failScript = null;
	private string globalFailScript = null;
	
    /// <summary>
    /// Contexts are tried in XML order and the first match wins, so put more specific contexts
    /// before general ones for the same item.
    /// </summary>
    private List<workzone_context> workzone_contexts = new List<workzone_context>();
	
	public Workzone() {}

	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		
        foreach (GCXmlNode contextNode in node.getChildren("workzone_context"))
            workzone_contexts.Add(new workzone_context(contextNode));
        
		failScript = node.getAttribute("fail_script");
		globalFailScript = node.getAttribute("global_fail_script", "item_use_fail"); // Use the default item fail right now unless something is specified
	}
	
	public override bool dropItem(Point2D location, InventoryItem item)
	{
		// Check if we're allowed to work on it right now
		if (validateActivation())
		{
			// Try all possible workzone scenarios
            foreach (workzone_context workzone in new List<workzone_context>(this.workzone_contexts))
            {
                // The loop runs over a copy, so removing a single-use context inside it leaves the
                // enumeration intact.
                if (workzone.activate(item.name))
                {
                    // We found our context! Did we mean to deplete this context?
                    if (workzone.singleUse)
                        this.workzone_contexts.Remove(workzone);
                    
                    // Success, bye bye
                    return true;
                }
            }
            
			// If we used to be able to work on it, there is no script available to run on this item, let that item know to not take charge
			GuiManager.current.Dragger.drop();

			// Just some fail feedback 
			if (!string.IsNullOrEmpty(failScript))
				Service.get<Service_Scripting>().runScript(failScript);		
			if (!string.IsNullOrEmpty(globalFailScript))
				Service.get<Service_GlobalScripting>().runScript(globalFailScript);				
			
			// Reached only when no context accepted the item, after the dragged item was dropped
			// and the fail scripts ran.
			return false;
		}
		
		// When activation is not allowed, nothing is dropped and no fail feedback plays.
		return false;
	}
	
	public override void onRelease(Point2D mouseLoc)
	{
		// CASE #20 : Using an inventory item as a verb on a workzone

		// If we're pressed, let go of the press with us, the holder of the press
		if(isPressed)
		{

			// While an item is being dragged, the press is cleared without base.onRelease, so
			// releasing over the workzone does not also run the plain release behaviour.
			if(Gui_Dragger.instance.Item != null)
			{
				isPressed = false;
				Game.current.ShowToolTip(false);
			}
			else
			{
				base.onRelease(mouseLoc);
			}
		}
	}	
	
	protected override bool activate()
	{	
		// If we succeed to activation, show the inventory bar
		if (base.activate())
		{
			Gui_InventoryBar.Instance.ShowMainBar();
			return true;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// One item this workzone accepts, with its conditional, script, sound and whether it is
	/// removed from the inventory or used up.
	/// </summary>
	class workzone_context
	{
		public ConditionalSet conditional = new ConditionalSet();
		public string itemID;
		public bool shouldDropItem;
		public string script;
		public bool singleUse;
		public string useSoundID;
		
		Service_Scripting scripting = Service.get<Service_Scripting>();
		
		public workzone_context(GCXmlNode node)
		{
			itemID = node.getAttribute("item");
			// should_drop defaults to false and single_use defaults to true, so a context is used
			// up after one success unless it says otherwise.
			shouldDropItem = GCTools.stringToBool(node.getAttribute("should_drop"), false);
			script = node.getAttribute("script");
			singleUse = GCTools.stringToBool(node.getAttribute("single_use", "true"));
			useSoundID = node.getAttribute ("sound",  "ui_use_item" );
			conditional.Add(node.getAttribute("conditional", string.Empty));
		}
		
		public bool activate(string item)
		{
			// The conditional is checked before the item, so a failing conditional rejects even
			// the matching item.
			if (!conditional.check())
                return false;
            
			if (item != itemID)
                return false;
			       
			// Remove it from the inventory
			if (shouldDropItem)
			{
				myProfileManager.currentProfile.inventory.drop(item);
				// The dragger is emptied only when the item leaves the inventory; the drop below
				// always happens.
				Game.current.guiManager.emptyDragger();
			}

			Game.current.guiManager.Dragger.drop();
			
			// Play a sound
			Service_Sound.play(SoundsManager.requestAudioClip(useSoundID), SoundType.EFFECT);
		
			// Run a script
			if (script != string.Empty)
				scripting.runScript(script);
			
			// Saved after the script has run, so the scene state in memory includes what the
			// script changed.
			myProfileManager.currentProfile.saveSceneStateToMemory(ref Game.current.currentScene); // Save the data in memory!

			Analytics.ItemUsedEvent(myProfileManager.currentProfile.getItem(item), "workzone");
			
			return true;
		}
	}
}
