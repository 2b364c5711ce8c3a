/*
 * Shows the end-of-episode memory panel. SetMemory stores the episode's ID and loads its image,
 * and Open later sets the localized title from that stored ID. So SetMemory has to run before Open
 * for the title to match the image. Close tweens out, and onFadeComplete then deactivates the
 * object and raises OnClose.
 */
using UnityEngine;

public class Gui_EndOfEpisodes : GuiWindow
{
	public UILabel  memoryName;
	public UITexture memoryImage;
	
	// Empty string default
	private string memoryID = string.Empty;
	
	private void onFadeComplete()
	{
		NGUITools.SetActive(gameObject, false);
		if (OnClose != null)
		{
			OnClose(this);
		}
	}

	private void CloseClicked()
	{
		Close();
	}

	public void SetMemory(string id)
	{
		EpisodeData ed = EpisodeManager.GetEpisodeData(id);
		// An unknown ID leaves the previous memoryID and texture in place.
		if (ed != null)
		{
			memoryID = ed.ID;
			memoryImage.mainTexture = TextureManager.loadTexture("data/images/" + ed.Image);
		}
	}

	public override void Open()
	{
		// Enable the gui element in case it was closed
		NGUITools.SetActive(gameObject, true);

		// Text elements
		memoryName.text = Localization.Localize(memoryID);
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
		GCTools.playTweens(gameObject, 0, true, true, null, string.Empty);
	}

	public override void Close()
	{
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_out"), SoundType.EFFECT);
		// The tween receives this gameObject and the method name onFadeComplete as its completion
		// target, so renaming that private method breaks the close sequence.
		GCTools.playTweens(gameObject, 0, false, true, gameObject, "onFadeComplete");
	}

	public override void Enqueue(System.Collections.Generic.Dictionary<string, string> parameters)
	{

	}
}
