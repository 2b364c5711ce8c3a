/*
 * A window offering Facebook sign-in. The connect button subscribes to login completion and starts
 * sign-in; either the login result or the close button closes the window. After the fade,
 * onFadeComplete drops exclusivity, hides the window, raises OnClose, then fires onUpsellComplete
 * once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gui_UpsellFacebook : GuiWindow
{
	public static Gui_UpsellFacebook instance;

	public VoidEvent onUpsellComplete;

	private Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();

	protected override void localAwake()
	{
		base.localAwake();
		// Set on each awake, so the latest awakened window is the one held.
		instance = this;
	}

	private void connect_onMouseClick()
	{
		FaceBookWrapper.onLoginComplete += loginComplete;
		FaceBookWrapper.SignIn();
	}

	private void loginComplete(bool result)
	{
		// Closes whatever the login result was.
		Close();
	}

	private void close_onMouseClick()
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
		if(onUpsellComplete != null)
		{
			// Cleared before invoking, so the callback fires once, and one it sets during the call
			// is kept for the next close.
			VoidEvent complete = onUpsellComplete;
			onUpsellComplete = null;
			complete();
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

	public override void Enqueue(Dictionary<string, string> parameters)
	{
	}
}
