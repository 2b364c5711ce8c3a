/*
 * Shows a local and a server profile side by side so the player can pick one. Show stores both
 * dictionaries and the callback, fills six labels from each profile's "ncurrency", "pcurrency" and
 * "totalStars" entries, then opens the window. A click on either side goes through choose, which
 * starts the fade-out and passes the picked dictionary and an isLocal flag to the callback. Open
 * takes the exclusivity service's slot, and onFadeComplete releases it once the closing tweens
 * finish.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gui_ConfirmProfileWindow : GuiWindow
{
	/// <summary>
	/// Receives the profile dictionary the player picked; isLocal is true for the local side and
	/// false for the server side.
	/// </summary>
	public delegate void ProfileChosenEvent(Dictionary<string, object> chosenProfile, bool isLocal);

	/// <summary>
	/// Set in localAwake, so it stays null until the window has woken.
	/// </summary>
	public static Gui_ConfirmProfileWindow instance;

	public UILabel localCoinsLabel;
	public UILabel localDiamondsLabel;
	public UILabel localStarsLabel;
	public UILabel serverCoinsLabel;
	public UILabel serverDiamondsLabel;
	public UILabel serverStarsLabel;

	private Dictionary<string, object> localProfile;
	private Dictionary<string, object> serverProfile;
	/// <summary>
	/// Cleared by choose before the callback runs, so at most one choice is reported per Show.
	/// </summary>
	private ProfileChosenEvent onChosen;

	private Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();

	protected override void localAwake()
	{
		base.localAwake();
		instance = this;
	}

	/// <summary>
	/// Show must be called with both profiles, because each label is read from them before Open
	/// runs.
	/// </summary>
	public void Show(Dictionary<string, object> local, Dictionary<string, object> server, ProfileChosenEvent callback)
	{
		localProfile = local;
		serverProfile = server;
		onChosen = callback;

		localCoinsLabel.text = profileValue(local, "ncurrency");
		localDiamondsLabel.text = profileValue(local, "pcurrency");
		localStarsLabel.text = profileValue(local, "totalStars");
		serverCoinsLabel.text = profileValue(server, "ncurrency");
		serverDiamondsLabel.text = profileValue(server, "pcurrency");
		serverStarsLabel.text = profileValue(server, "totalStars");

		Open();
	}

	private static string profileValue(Dictionary<string, object> profile, string key)
	{
		// A missing key or a null value shows as "0". For example, {"ncurrency": 150} shows "150"
		// for coins and "0" for stars.
		return profile.ContainsKey(key) && profile[key] != null ? profile[key].ToString() : "0";
	}

	private void local_onMouseClick()
	{
		choose(localProfile, true);
	}

	private void server_onMouseClick()
	{
		choose(serverProfile, false);
	}

	/// <summary>
	/// The callback is copied and the field is nulled before Close. A second click during the
	/// fade-out then finds nothing to call. The callback itself runs after the fade-out has
	/// started.
	/// </summary>
	private void choose(Dictionary<string, object> profile, bool isLocal)
	{
		ProfileChosenEvent chosen = onChosen;
		onChosen = null;
		Close();
		if (chosen != null)
		{
			chosen(profile, isLocal);
		}
	}

	/// <summary>
	/// Runs when the last closing tween finishes, because Close names it as GCTools.playTweens'
	/// completion message.
	/// </summary>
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
		NGUITools.SetActive(gameObject, true);
		GCTools.playTweens(gameObject, 0, true);
		UIDarkener.Instance.Show(gameObject, 0.0f);
	}

	public override void Close()
	{
		GCTools.playTweens(gameObject, 0, false, false, gameObject, "onFadeComplete");
		UIDarkener.Instance.Hide(gameObject);
	}

	public override void Enqueue(Dictionary<string, string> parameters)
	{
	}
}
