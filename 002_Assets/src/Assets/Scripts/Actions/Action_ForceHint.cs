/*
 * Stores the "objective" attribute, or empty if it is absent, and on activation writes it into the
 * profile's objectives as the next forced hint.
 */
using UnityEngine;

public class Action_ForceHint : GCAction
{
	private string hintLocation = string.Empty;

	public Action_ForceHint()
	{
	}

	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		hintLocation = node.getAttribute("objective", string.Empty);
	}

	public override void activate()
	{
		base.activate();
		myProfileManager.currentProfile.objectives.nextHintForced = hintLocation;
	}
}
