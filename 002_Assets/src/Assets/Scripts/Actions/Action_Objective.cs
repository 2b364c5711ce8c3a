/*
 * Defines a shared base that reads an objective id and a slot number from XML, and four subclasses
 * that activate, complete, disable, or activate each objective with a value. The id may be one
 * name or a comma-separated list, and each subclass splits it the same way and calls the profile's
 * objectives once per name. Subclasses call base.initialize and base.activate first, so the fields
 * are filled before they are used.
 */
using UnityEngine;

/// <summary>
/// Base objective Action
/// </summary>
abstract class Action_Objective : GCAction
{
	protected string objectiveID;
	protected int journalEffectSlot;
	
	protected Action_Objective()
	{	
	}
	
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		objectiveID = node.getAttribute("objective");
		// The slot becomes 0 when the attribute is absent.
		journalEffectSlot = GCTools.stringToInt(node.getAttribute("slot", "0"));
	 }
	
	public override void activate()
	{
		base.activate();
		if (journalEffectSlot != 0)
		{
		}
	}
}

/// <summary>
/// Objective Activation
/// </summary>
class Action_ObjectiveActivate : Action_Objective
{
	public Action_ObjectiveActivate() : base()
	{	
	}

	public override void activate()
	{
		base.activate();

		// "a,b" makes two activate calls, one per name, while a plain name makes one.
		if(objectiveID.Contains(","))
		{
			foreach(string obj in GCTools.csvToStringList(objectiveID))
			{
				myProfileManager.currentProfile.objectives.activate(obj);
			}
		}
		else
		{
			myProfileManager.currentProfile.objectives.activate(objectiveID);
		}
	}
}

/// <summary>
/// Objective Completion
/// </summary>
class Action_ObjectiveComplete : Action_Objective
{
	public Action_ObjectiveComplete() : base()
	{	
	}

	public override void activate()
	{
		base.activate();
		
		if(objectiveID.Contains(","))
		{
			foreach(string obj in GCTools.csvToStringList(objectiveID))
			{
				myProfileManager.currentProfile.objectives.complete(obj);
			}
		}
		else
		{
			myProfileManager.currentProfile.objectives.complete(objectiveID);
		}
	}
}


/// <summary>
/// Action to disable an objective
/// </summary>
class Action_ObjectiveDisable : Action_Objective
{
	public Action_ObjectiveDisable() : base()
	{	
	}
	
	public override void activate()
	{
		base.activate();
		
		if(objectiveID.Contains(","))
		{
			foreach(string obj in GCTools.csvToStringList(objectiveID))
			{
				myProfileManager.currentProfile.objectives.disable(obj);
			}
		}
		else
		{
			myProfileManager.currentProfile.objectives.disable(objectiveID);
		}
	}
}

/// <summary>
/// Objective Activation with a value
/// </summary>
class Action_ObjectiveIncrement : Action_Objective
{
	private int value;

	public Action_ObjectiveIncrement() : base()
	{	
	}

	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		// Runs after the base has read the objective and slot, and a missing "value" attribute
		// becomes -1, which is passed straight to objectives.activate.
		value = GCTools.stringToInt(node.getAttribute("value", "-1"));
	}

	public override void activate()
	{
		base.activate();

		if(objectiveID.Contains(","))
		{
			foreach(string obj in GCTools.csvToStringList(objectiveID))
			{
				myProfileManager.currentProfile.objectives.activate(obj, value);
			}
		}
		else
		{
			myProfileManager.currentProfile.objectives.activate(objectiveID, value);
		}
	}
}
