/*
 * Map window that marks where the player is and lets them travel between hub locations. Opening
 * claims exclusivity and places a marker on the child of locations named after the scene's suffix.
 * Closing plays a reverse tween whose callback releases exclusivity and raises OnClose. Clicking a
 * location closes the map, and it changes scene only when the location differs from the current
 * one and its hub variable is positive.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gui_MapScreen : GuiWindow
{
	public Transform locations;
	public GameObject marker;

	private Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();

	/// <summary>
	/// True when no GUI holds exclusivity or this map holds it.
	/// </summary>
	public bool CanOpen
	{
		get
		{
			Gui current = exclusivity.getCurrent();
			return current == null || current == this;
		}
	}

	/// <summary>
	/// Takes the text after the last "scene_", e.g. "hub/scene_park" gives "park"; IDs without it
	/// are returned whole.
	/// </summary>
	private static string locationOf(string sceneID)
	{
		int index = sceneID.LastIndexOf("scene_");
		return index < 0 ? sceneID : sceneID.Substring(index + 6);
	}

	private void markLocation(string sceneID)
	{
		// The marker is hidden when no child matches.
		Transform location = locations.Find(locationOf(sceneID));
		NGUITools.SetActive(marker, location != null);
		if(location != null)
		{
			marker.transform.localPosition = location.localPosition;
		}
	}

	public void OpenMap()
	{
		exclusivity.request(this);
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
		NGUITools.SetActive(gameObject, true);
		markLocation(Game.current.currentScene.name);
		GCTools.playTweens(gameObject, 0, true);
		UIDarkener.Instance.Show(gameObject, 0.0f);
	}

	/// <summary>
	/// OpenMap first marks the current scene; the given scene then overrides that mark.
	/// </summary>
	public void OpenToScene(string sceneID)
	{
		OpenMap();
		markLocation(sceneID);
	}

	public void closeMap()
	{
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_out"), SoundType.EFFECT);
		GCTools.playTweens(gameObject, 0, false, false, gameObject, "onFadeComplete");
		UIDarkener.Instance.Hide(gameObject);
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

	private void location_onMouseClick(GameObject location)
	{
		SceneTransitionData transitionData = new SceneTransitionData();
		transitionData.instanceID = "hub";
		transitionData.secondSceneID = transitionData.instanceID + "/scene_" + location.name;
		// Clicking the location the player is already in just closes the map.
		if(transitionData.secondSceneID == Game.current.currentScene.name)
		{
			closeMap();
			return;
		}
		// A location whose variable is not positive is ignored and the map stays open.
		if(Service.get<Service_Variables>().get("_hub_" + location.name) <= 0)
		{
			return;
		}

		closeMap();
		transitionData.fadeToBlack = true;
		transitionData.fadeFromBlack = true;
		transitionData.fadeOutMusic = false;
		transitionData.fadeToColor = GCTools.csvRGBAToColor("0,0,0,0");
		transitionData.fadeFromColor = GCTools.csvRGBAToColor("0,0,0,0");
		Game.current.currentScene.requestSceneChange(transitionData);
	}

	private void close_onMouseClick()
	{
		closeMap();
	}

	public override void Open()
	{
		OpenMap();
	}

	public override void Close()
	{
		closeMap();
	}
}
