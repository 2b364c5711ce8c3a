/*
 * Lists the player's pending Facebook app requests in a grid. Open pauses game scripts and builds
 * the grid from whatever FaceBookWrapper already holds. If the player is logged in, it also asks
 * Facebook for fresh requests, and populateMessages rebuilds the grid when they arrive. Each item
 * can remove itself through DestroyMessage, which also updates Main's message count. The window
 * holds the exclusivity service's slot from Open until the closing tween ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gui_InboxWindow : GuiWindow
{
	public UIGrid messageGrid;
	public GameObject messageTemplate;

	Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();

	public void checkForMessages()
	{
		// Removing the handler before adding it keeps exactly one subscription, however many times
		// the window opens.
		FaceBookWrapper.OnRequestsRecieved -= populateMessages;
		FaceBookWrapper.OnRequestsRecieved += populateMessages;
		FaceBookWrapper.GetUserPendingRequests();
	}

	private void populateMessages()
	{
		// Every rebuild starts from an empty grid, so repeated responses never duplicate items.
		GCTools.DestroyChildGameObjects(messageGrid.transform);

		foreach(AppRequest request in FaceBookWrapper.getAllAppRequests())
		{
			addMessage(request);
		}
		// One more item is always added after all requests, initialised with a null request.
		addMessage(null);

		messageGrid.Reposition();
	}

	private void addMessage(AppRequest request)
	{
		GameObject newGui = NGUITools.AddChild(messageGrid.gameObject, messageTemplate);
		newGui.GetComponent<Gui_InboxItemTemplate>().Initialize(request, this);
	}

	public void DestroyMessage(Gui_InboxItemTemplate message)
	{
		// The item is deactivated before it is destroyed because destruction may not take effect
		// until later in the frame. The grid is repositioned straight away.
		NGUITools.SetActive(message.gameObject, false);
		NGUITools.Destroy(message.gameObject);
		messageGrid.Reposition();
		// Main.MessageCount is refreshed from FaceBookWrapper's count after each removal.
		Main.SetMessageCountFromServer(FaceBookWrapper.AppRequestCount);
	}

	private void close_onMouseClick()
	{
		Close();
	}

	private void onFadeComplete()
	{
		exclusivity.drop(this);
		// Undoes the pause set in Open; this runs only after the fade-out completes.
		Game.current.PauseScripts = false;
		NGUITools.SetActive(gameObject, false);
		if(OnClose != null)
		{
			OnClose(this);
		}
	}

	public override void Open()
	{
		exclusivity.request(this);
		Game.current.PauseScripts = true;
		NGUITools.SetActive(gameObject, true);
		populateMessages();
		if(FB.IsLoggedIn)
		{
			checkForMessages();
		}
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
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
