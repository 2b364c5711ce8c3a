/*
 * A confirmation window for leaving a memory. While open, it holds exclusivity and pauses scripts.
 * exitPressed requests a fade-to-black change back to the last exploration scene, using instance
 * "hub", and records the current instance as lastEpisode. The window then closes, and
 * onFadeComplete releases exclusivity, unpauses scripts and raises OnClose.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gui_ExitMemoryWindow : GuiWindow
{

	public Gui_ExitMemoryWindow() {}
	
	public void exitPressed() {
		// With no recorded exploration scene, pressing exit only closes the window.
		if(!string.IsNullOrEmpty(myProfileManager.currentProfile.lastExplorationScene)) {
			SceneTransitionData transition = new SceneTransitionData();
			transition.secondSceneID = myProfileManager.currentProfile.lastExplorationScene;
			transition.instanceID = "hub";
			transition.fadeToBlack = true;
			transition.fadeFromBlack = true;
			transition.fadeOutMusic = false;
			transition.fadeToColor = GCTools.csvRGBAToColor("0,0,0,0");
			transition.fadeFromColor = GCTools.csvRGBAToColor("0,0,0,0");
			
			Game.current.currentScene.requestSceneChange(transition);
			myProfileManager.currentProfile.lastEpisode = Game.current.CurrentInstance;
		}
		
		Close();
	}
	
	public void onFadeComplete()
	{	
		Service.get<Service_Exclusivity>().drop(this);
		Game.current.PauseScripts = false;
		if(OnClose != null) OnClose(this);
		NGUITools.SetActive(gameObject, false);
	}
	
	public override void Open()
	{
		Service.get<Service_Exclusivity>().request(this);
		Game.current.PauseScripts = true;
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
		NGUITools.SetActive(gameObject, true);

		// Turns the component back on in case it had been disabled.
		enabled = true;
		
		GCTools.playTweens(gameObject, 0, true);

		UIDarkener.Instance.Show(gameObject,0.0f);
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
