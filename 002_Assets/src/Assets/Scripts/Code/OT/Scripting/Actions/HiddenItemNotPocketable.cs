/*
 * A HiddenItem whose sweep completion passes true as the third itemGrabbed argument and sends no
 * loot analytics event.
 */
using UnityEngine;

public class HiddenItemNotPocketable : HiddenItem
{
	public override void sweepComplete(UITweener tween)
	{	
		this.grabComplete = true;
		this.visible = false;
		bool result = myProfileManager.currentProfile.inventory.itemGrabbed(this.id, true, true);
		if (!result)
		{
			UnityEngine.Debug.LogWarning("Item picked up but inventory refused");
		}
	}
}
