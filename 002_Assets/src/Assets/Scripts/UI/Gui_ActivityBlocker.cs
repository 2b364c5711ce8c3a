/*
 * An overlay that starts hidden, turns on and plays its tweens forward on FadeIn, plays them back
 * on FadeOut, and hides when the tween calls onFadeComplete.
 */
using UnityEngine;

public class Gui_ActivityBlocker : Gui
{
	public UILabel messageLabel;

	public string Message
	{
		set
		{
			// The value is a localization key, not display text.
			messageLabel.text = Localization.Localize(value);
		}
	}

	public override void LocalStart()
	{
		base.LocalStart();
		NGUITools.SetActive(gameObject, false);
	}

	public void FadeIn()
	{
		NGUITools.SetActive(gameObject, true);
		GCTools.playTweens(gameObject, 0, true);
	}

	public void FadeOut()
	{
		GCTools.playTweens(gameObject, 0, false, false, gameObject, "onFadeComplete");
	}

	private void onFadeComplete()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
