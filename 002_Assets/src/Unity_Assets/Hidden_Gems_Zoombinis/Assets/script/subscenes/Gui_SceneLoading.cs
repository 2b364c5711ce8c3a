/*
 * A loading overlay that starts hidden. It fades from transparent to opaque when a SceneTransition
 * calls FadeIn and back to transparent on FadeOut. Each fade reports its end to that transition
 * through LoadingFadeComplete, with true after fading in and false after fading out. FadeIn has to
 * come first, because it stores the transition that both completion calls use.
 */
using UnityEngine;

public class Gui_SceneLoading : Gui
{
	private SceneTransition transition;

	public override void LocalStart()
	{
		base.LocalStart();
		NGUITools.SetActive(gameObject, false);
	}

	public void FadeIn(SceneTransition sceneTransition)
	{
		transition = sceneTransition;
		NGUITools.SetActive(gameObject, true);
		TweenAlpha tween = TweenAlpha.Begin(gameObject, Constants.FADE_DURATION, 1f);
		tween.from = 0f;
		tween.eventReceiver = gameObject;
		// The tween finds this handler by its name on the event receiver, so renaming
		// onFadeInComplete silently drops the callback.
		tween.callWhenFinished = "onFadeInComplete";
	}

	public void FadeOut()
	{
		TweenAlpha tween = TweenAlpha.Begin(gameObject, Constants.FADE_DURATION, 0f);
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = "onFadeOutComplete";
	}

	private void onFadeInComplete()
	{
		transition.LoadingFadeComplete(true);
	}

	private void onFadeOutComplete()
	{
		NGUITools.SetActive(gameObject, false);
		transition.LoadingFadeComplete(false);
	}
}
