/*
 * On activation, plays every Animation component whose default clip has the configured name. An
 * empty name skips the search entirely.
 */
using UnityEngine;

public class Action_RunAnim : GCAction
{
	private string animName;

	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		animName = node.getAttribute("anim_name", string.Empty);
	}

	public override void activate()
	{
		base.activate();
		if(animName != string.Empty)
		{
			// The search runs over all active objects on every activation, so its cost grows with
			// the size of the scene.
			Animation[] anims = FindObjectsOfType(typeof(Animation)) as Animation[];
			if(anims != null)
			{
				foreach (Animation anim in anims)
				{
					if(anim.clip != null && anim.clip.name == animName)
					{
						anim.Play();
					}
				}
			}
		}
	}
}
