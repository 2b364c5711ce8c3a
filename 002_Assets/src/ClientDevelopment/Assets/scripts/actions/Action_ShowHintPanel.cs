/*
 * Only forwards initialization and activation to the base action and adds no behavior of its own.
 */
using UnityEngine;

public class Action_ShowHintPanel : GCAction
{
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
	}

	public override void activate()
	{
		base.activate();
	}
}
