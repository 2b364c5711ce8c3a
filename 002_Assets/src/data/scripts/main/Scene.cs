using System;
using System.Collections.Generic;
using UnityEngine;

public class Scene : GhostGameWidget
{
	public GuiManager guiManagerRef;
	public SubScene currentSubScene;
	public Action<SceneTransitionData> onSceneChangeRequest;

	private List<Script> scripts = new List<Script>();
	/// <summary>
	/// Resolved once when the scene is constructed.
	/// </summary>
	private Service_Scripting scripting = Service.get<Service_Scripting>();
	private bool panLocked;
	private bool panned;

	public override void initFromXmlNode(GCXmlNode node)
	{
		// Set before base initialisation, so it is already in place while that runs.
		scene = this;
		base.initFromXmlNode(node);
		foreach (GCXmlNode scriptNode in node.getChildren("script"))
		{
			scripts.Add(new Script(scriptNode, this));
		}
		// Removed again in cleanup(); until then the scripting service holds this scene and keeps
		// calling playScript.
		scripting.onRunScript += playScript;
		List<string> music = GCTools.csvToStringList(node.getAttribute("music"));
		// Tracks restart only if they are not already playing, so a scene with the same music
		// keeps it going uninterrupted.
		if (music.Count > 0 && !MusicSound.areTracksPlaying(music))
		{
			MusicSound.playTracks(music.ConvertAll(SoundsManager.requestAudioClip), music);
		}
		List<string> ambient = GCTools.csvToStringList(node.getAttribute("ambient"));
		if (ambient.Count > 0 && !AmbientSound.areClipsPlaying(ambient))
		{
			ambient.ForEach(clip => AmbientSound.play(SoundsManager.requestAudioClip(clip)));
		}
	}

	public override void initAtlas(GCXmlNode node)
	{
		atlasID = node.getAttribute("atlas");
		if (!String.IsNullOrEmpty(atlasID))
		{
			spriteAtlas = myBundleManager.loadPrefabFromAssetBundle(atlasID).GetComponent<UIAtlas>();
			// The clickmap texture is named after the atlas plus "_clickmap"; without an atlas
			// neither is loaded.
			Clickmap = myBundleManager.loadTextureFromAssetBundle(atlasID + "_clickmap");
		}
	}

	public override void postInit()
	{
		base.postInit();
		Game.current.setCameraPosition(0f, true);
	}

	public override void cleanup()
	{
		// The subscene is closed first, so activators receive subSceneClosed before the scene is
		// torn down.
		closeCurrentSubscene();
		base.cleanup();
		scripting.onRunScript -= playScript;
		foreach (Script script in scripts)
		{
			script.cleanUp();
		}
		scripts.Clear();
	}

	public override void localUpdate(float deltaTime)
	{
		base.localUpdate(deltaTime);
		// Iterates a snapshot, so scripts added or removed during an update cannot break the loop.
		foreach (Script script in scripts.ToArray())
		{
			script.update(deltaTime);
		}
	}

	public bool scriptExists(string scriptID)
	{
		return scripts.Exists(script => script.id == scriptID);
	}

	public void playScript(string scriptID)
	{
		// Unknown ids are ignored; if ids repeat, the first one wins.
		Script found = scripts.Find(script => script.id == scriptID);
		if (found != null)
		{
			found.play();
		}
	}

	public void haltScript(string scriptID)
	{
		Script found = scripts.Find(script => script.id == scriptID);
		if (found != null)
		{
			found.stop();
		}
	}

	public void requestSceneChange(SceneTransitionData data)
	{
		if (onSceneChangeRequest != null)
		{
			onSceneChangeRequest(data);
		}
	}

	private List<Activator> getActivators()
	{
		// Inactive activators are included.
		return new List<Activator>(GetComponentsInChildren<Activator>(true));
	}

	public void notifySceneTransition(string newSceneID)
	{
		foreach (Activator activator in getActivators())
		{
			activator.sceneTransition(newSceneID);
		}
	}

	public void inventoryItemClicked(string itemID)
	{
		foreach (Activator activator in getActivators())
		{
			activator.inventoryItemClicked(itemID);
		}
	}

	public void hintUsed()
	{
		foreach (Activator activator in getActivators())
		{
			if (activator is Activator_HintUsed)
			{
				((Activator_HintUsed)activator).HintUsed();
			}
		}
	}

	public void itemFound(FlourishableItem item)
	{
		foreach (Activator activator in getActivators())
		{
			if (activator is Activator_HiddenItemFound)
			{
				((Activator_HiddenItemFound)activator).itemFound(item);
			}
		}
	}

	public void openSubScene(string subSceneID, bool locked)
	{
		SubScene subScene = getWidgetByPath(subSceneID) as SubScene;
		// Only one subscene is open at a time. It becomes current only if show() succeeds.
		if (subScene != null && currentSubScene == null && subScene.show(locked))
		{
			currentSubScene = subScene;
			foreach (Activator activator in getActivators())
			{
				activator.subSceneOpened(subScene);
			}
		}
	}

	public void closeCurrentSubscene()
	{
		SubScene subScene = currentSubScene;
		// If hide() fails, the subscene stays current.
		if (subScene != null && subScene.hide())
		{
			currentSubScene = null;
			foreach (Activator activator in getActivators())
			{
				activator.subSceneClosed(subScene);
			}
		}
	}

	public void setSubSceneLock(string subSceneID, bool locked)
	{
		SubScene subScene = getWidgetByPath(subSceneID) as SubScene;
		if (subScene != null)
		{
			subScene.setLocked(locked);
		}
	}

	public void setLighting(float value)
	{
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			// Sets red, green and blue to the same value and keeps each widget's alpha.
			widget.color = new Color(value, value, value, widget.color.a);
		}
	}

	public void lockPan()
	{
		panLocked = true;
	}

	public void unlockPan()
	{
		panLocked = false;
	}

	public override void mouseDrag(Vector2 delta)
	{
		base.mouseDrag(delta);
		// Pans only scenes wider than the screen. The clamp keeps camera x in 0..(size.x -
		// WIDE_SCREEN_WIDTH), and delta is subtracted so the view follows the drag.
		if (!panLocked && currentSubScene == null && size.x > Constants.WIDE_SCREEN_WIDTH)
		{
			Transform cameraTransform = Game.current.gameCamera.transform;
			float x = Mathf.Clamp(cameraTransform.localPosition.x - delta.x, 0f, size.x - Constants.WIDE_SCREEN_WIDTH);
			Game.current.setCameraPosition(new Vector3(x, cameraTransform.localPosition.y, cameraTransform.localPosition.z), true);
			panned = true;
		}
	}

	public override bool mouseDown(Point2D mouseLoc)
	{
		// While a subscene is open it takes the input instead of the scene.
		return currentSubScene != null ? currentSubScene.mouseDown(mouseLoc) : base.mouseDown(mouseLoc);
	}

	public override void mouseMove(Point2D mouseLoc)
	{
		if (currentSubScene != null)
		{
			currentSubScene.mouseMove(mouseLoc);
		}
		else
		{
			base.mouseMove(mouseLoc);
		}
	}

	public override bool dropItem(Point2D location, InventoryItem item)
	{
		return currentSubScene != null ? currentSubScene.dropItem(location, item) : base.dropItem(location, item);
	}

	public override void mouseUp(Point2D mouseLoc)
	{
		base.mouseUp(mouseLoc);
		// PAN_STOP is sent once per drag, and only when that drag actually panned.
		if (panned)
		{
			panned = false;
			foreach (Activator activator in getActivators())
			{
				activator.sendMessage(ActivatorMessage.PAN_STOP);
			}
		}
	}
}
