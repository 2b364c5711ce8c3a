/*
 * Starts an unranked hidden-object scene without a coin check, and can also show a simple window
 * with the puzzle's title, description and preview. The three-argument Open stores the puzzle,
 * scene and optional script IDs and calls Play at once rather than showing the window. Play resets
 * the puzzle's replay count and builds a faded scene transition from the scene ID. It then closes
 * the window and map, runs the script, and requests the scene change immediately.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This is the gui screen that loads up when you click an unranked hob.
/// </summary>
class Gui_HobUnrankedConfirmationWindow : GuiWindow
{
	#region Member Properties
	public UILabel hobTitle;
	public UITexture hobPreviewTexture;
	public UILabel hobDescription;
	// private members:
	private string PuzzleID = string.Empty;
	private string SceneID = string.Empty;
	private string ScriptID = string.Empty;
	private Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();
	private SceneTransitionData transition;

	#endregion
	#region Private Methods

	public void Open(string puzzleID, string scene)
	{
		Open(puzzleID, scene, string.Empty);
	}

	public void Open(string puzzleID, string scene, string script)
	{
		PuzzleID = puzzleID;
		SceneID = scene;
		ScriptID = script;

		// Unlike the ranked window, the stored IDs go straight to Play, so this path has no
		// confirmation step.
		Play();
	}

	private void onFadeComplete()
	{
		NGUITools.SetActive(gameObject, false);
		exclusivity.drop(this);
		Game.current.PauseScripts = false;
		if (OnClose != null)
		{
			OnClose(this);
		}
		if (transition != null)
		{
			Game.current.currentScene.requestSceneChange(transition);
			transition = null;
		}
	}

	private void PlayClicked()
	{
		Play();
	}

	private void Play()
	{
		SceneTransitionData transitionData = new SceneTransitionData();
		Puzzle puzzleObj = myProfileManager.currentProfile.puzzles.getByName(PuzzleID);
		if (puzzleObj != null)
		{
			puzzleObj.ResetNumReplays();
			// The scene ID is parsed as in the ranked window: "inst/name" becomes instance "inst"
			// and scene "inst/scene_name", and a bare name uses the current instance.
			if (SceneID.Contains("/"))
			{
				transitionData.instanceID = SceneID.Substring(0, SceneID.LastIndexOf("/"));
				transitionData.secondSceneID = transitionData.instanceID + "/scene_" + SceneID.Substring(SceneID.LastIndexOf("/") + 1);
			}
			else // just a scene name
			{
				transitionData.instanceID = Game.current.CurrentInstance;
				transitionData.secondSceneID = transitionData.instanceID + "/scene_" + SceneID;
			}
			
			transitionData.fadeToBlack = true;
			transitionData.fadeFromBlack = true;
			transitionData.fadeOutMusic = true;
			transitionData.fadeToColor = GCTools.csvRGBAToColor("0,0,0,0");
			transitionData.fadeFromColor = GCTools.csvRGBAToColor("0,0,0,0");
			transition = transitionData;
			
			Close();
			((Gui_MapScreen)GuiManager.current.getGui("map")).closeMap();
			if (!string.IsNullOrEmpty(ScriptID))
			{
				Service.get<Service_Scripting>().runScript(ScriptID);
			}
			// The scene change is requested right away rather than after the fade, and the field
			// is cleared so onFadeComplete does not request it a second time.
			if (transition != null)
			{
				Game.current.currentScene.requestSceneChange(transition);
				transition = null;
			}
		}
	}
	#endregion
	#region Public Methods

	public override void Open()
	{
		Puzzle puzzleObj = myProfileManager.currentProfile.puzzles.getByName(PuzzleID);
		// Labels are filled only for an existing puzzle whose scene ID contains "rhog"; the
		// exclusivity request, script pause and open tween happen either way.
		if (puzzleObj != null && SceneID.Contains("rhog"))
		{
			hobTitle.text = Localization.Localize(puzzleObj.Name);
			puzzleObj.ResetNumReplays();
			hobDescription.text = Localization.Localize(puzzleObj.Description);
			hobPreviewTexture.mainTexture = TextureManager.loadTexture("data/images/" + puzzleObj.ImageID);
		}
		
		exclusivity.request(this);
		Game.current.PauseScripts = true;
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
		NGUITools.SetActive(gameObject, true);
		GCTools.playTweens(gameObject, 0, true, true, null, string.Empty);
		UIDarkener.Instance.Show(gameObject, 0);
	}

	public override void Close()
	{
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_out"), SoundType.EFFECT);
		GCTools.playTweens(gameObject, 0, false, false, gameObject, "onFadeComplete");
		UIDarkener.Instance.Hide(gameObject);
	}

	public override void Enqueue(System.Collections.Generic.Dictionary<string, string> parameters)
	{
	}

	#endregion
}
