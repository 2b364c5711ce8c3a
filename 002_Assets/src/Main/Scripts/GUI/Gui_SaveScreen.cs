/*
 * Overlay that starts hidden and fades in from transparent to opaque; on fade out it deactivates
 * itself only when the alpha tween finishes.
 */
using UnityEngine;

public class Gui_SaveScreen : Gui
{
	public override void LocalStart()
	{
		base.LocalStart();
		NGUITools.SetActive(gameObject, false);
	}

	public void FadeIn()
	{
		NGUITools.SetActive(gameObject, true);
		TweenAlpha tween = TweenAlpha.Begin(gameObject, Constants.FADE_DURATION, 1f);
		// Setting from after Begin makes every fade-in start from zero alpha.
		tween.from = 0f;
	}

	public void FadeOut()
	{
		TweenAlpha tween = TweenAlpha.Begin(gameObject, Constants.FADE_DURATION, 0f);
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = "onFadeComplete";
	}

	private void onFadeComplete()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
