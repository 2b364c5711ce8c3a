/*
 * A rating prompt window. Opening claims exclusivity, plays a swoosh and shows the window with its
 * tweens and a darkener. Both buttons close it through a reverse tween, whose end callback
 * releases exclusivity, hides the object and raises OnClose. Rating also records the current
 * bundle version as a user property before opening the link.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gui_IosRate : GuiWindow
{
	public string rateURL;

	private Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();

	private void rate_onMouseClick()
	{
		myProfileManager.currentProfile.replaceUserProperty("ios_app_version_rated", BundleVersionBindings.BundleVersion);
		Application.OpenURL(rateURL);
		Close();
	}

	private void later_onMouseClick()
	{
		Close();
	}

	private void onFadeComplete()
	{
		exclusivity.drop(this);
		NGUITools.SetActive(gameObject, false);
		if(OnClose != null)
		{
			OnClose(this);
		}
	}

	public override void Open()
	{
		exclusivity.request(this);
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
		NGUITools.SetActive(gameObject, true);
		GCTools.playTweens(gameObject, 0, true);
		UIDarkener.Instance.Show(gameObject, 0.0f);
	}

	public override void Close()
	{
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_out"), SoundType.EFFECT);
		GCTools.playTweens(gameObject, 0, false, false, gameObject, "onFadeComplete");
		UIDarkener.Instance.Hide(gameObject);
	}

	/// <summary>
	/// Overrides the base queueing, so calling Enqueue on this window does nothing.
	/// </summary>
	public override void Enqueue(Dictionary<string, string> parameters)
	{
	}
}
