/*
 * Runs a game session by owning the current Scene and any active SceneTransition, and forwarding
 * each frame's update, render, mouse, drag and key input to them. start picks the opening scene
 * from the current profile and plays a faded transition to it. Scenes later ask to move on through
 * onSceneChangeRequest, and sceneChangeRequest turns that into a new transition. jumpIntoScene
 * swaps scenes directly: it saves the old scene's state into the profile in memory, builds the new
 * scene from XML under data/xml/, restores its state and saves the profile. While sceneTransition
 * is set, presses and scene-change requests are ignored.
 */
using System;
using System.Linq;
using System.IO;
using UnityEngine;

public class Game
{
	private Conversation currentConversation;

	private UICamera m_gameCamera;
	/// <summary>
	/// Finds the UICamera among Main's children on first use and caches it; a null result is looked
	/// up again on the next access.
	/// </summary>
	public UICamera gameCamera
	{
		get
		{
			if(m_gameCamera == null)
			{
				m_gameCamera = Main.instance.gameObject.GetComponentInChildren<UICamera>();
			}
			
			return m_gameCamera;
		}
	}
	private GameObject cameraRef;
	public InGameConsole ConsoleRef;

	/// <summary>
	/// Field initializers run before the constructor body, so both services are fetched once when
	/// the Game is created.
	/// </summary>
	Service_Finalization finalization = Service.get<Service_Finalization>();
	Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();
	
	public SceneTransition sceneTransition;
	private Point2D lastMousePos = new Point2D();
	/// <summary>
	/// Binds to an InGameConsole only if an object with that name exists, so ConsoleRef can stay
	/// null, then publishes this instance as Game.current.
	/// </summary>
	public Game(GameObject camera)
	{
		cameraRef = camera;
		GameObject consoleObject = GameObject.Find("InGameConsole");
		if(consoleObject != null)
		{
			ConsoleRef = consoleObject.GetComponent<InGameConsole>();
		}
		current = this;
	}
	
	/// <summary>
	/// Scene id recorded by jumpIntoScene; SceneName returns it only while no Scene object exists,
	/// such as between cleanupScene and createScene.
	/// </summary>
	private string m_scenename = string.Empty;
	public string SceneName
	{
		get
		{
			if(currentScene == null)
				return m_scenename;
			else
				return currentScene.name;
		}
	}

	/// <summary>
	/// Real-time moment (Time.realtimeSinceStartup) after which update shows mTooltipText; 0 means
	/// no tooltip is pending.
	/// </summary>
	private float mTooltipTime = 0;
	private string mTooltipText = string.Empty;
	public string CurrentInstance = string.Empty;
	public GameObject SceneRoot = null;
	public Scene currentScene;
	public GuiManager guiManager = null;
	
	public static Game current;
	
	public bool gameIsPaused = false;
	public VoidEvent onGamePaused;
	public VoidEvent onGameUnPaused;

	private float prevPauseTimeScale;
	
	private Gui_SaveScreen SaveScreen = null;
	public bool PauseScripts = false;

	/// <summary>
	/// Chooses the opening scene and starts a faded transition to it; a fresh start (reload false)
	/// first creates the GuiManager and finds the MainScene root. Nothing loads without a current
	/// profile. Once episode_0 is complete, the stored last exploration scene is used, or
	/// hub/scene_hub when none is stored. Otherwise episode_0 is begun and the stored lastScene, or
	/// the tutorial scene, is used.
	/// </summary>
	public void start(bool reload)
	{
		if(!reload)
		{
			initGuiManager();
			SceneRoot = GameObject.Find("MainScene");
		}
		if(myProfileManager.currentProfile != null)
		{
			Service.get<Service_GlobalScripting>().runScript("patches");
			Gui_Cursor.set("idle");

			if(EpisodeManager.IsComplete("episode_0"))
			{
				
				string lastScene = string.Empty;
				if(!string.IsNullOrEmpty(myProfileManager.currentProfile.lastExplorationScene))
				{
					lastScene = myProfileManager.currentProfile.lastExplorationScene;
					// Profile variables redirect to the night living room: for example,
					// _map_tutorial 0, _episode_1_complete 1 and a stored hub/scene_hub give
					// hub/scene_livingroom_night.
					if(myProfileManager.currentProfile.getVar("_map_tutorial") <= 1 &&
					   myProfileManager.currentProfile.getVar("_episode_1_complete") >= 1 &&
					   lastScene != "hub/scene_livingroom_night")
					{
						lastScene = "hub/scene_livingroom_night";
					}
				}
				else
				{
					lastScene = "hub/scene_hub";
				}

				sceneTransition = new SceneTransition(this, guiManager, currentScene, lastScene);
				
				sceneTransition.fadeToBlack = true;
				sceneTransition.fadeFromBlack = true;
				sceneTransition.play();
				
				// transitionComplete clears sceneTransition when this transition finishes, which
				// lets presses and scene-change requests through again.
				sceneTransition.onTransitionComplete += new VoidEvent(transitionComplete);
			}
			else
			{
				Main.SaveEpisodeBegin("episode_0", null);
				
				sceneTransition = new SceneTransition(this,
								                      guiManager,
								                      currentScene,
								                      string.IsNullOrEmpty(myProfileManager.currentProfile.lastScene) ?
								                      "episode_0/scene_tutorial" :
								                      myProfileManager.currentProfile.lastScene);
				
				sceneTransition.fadeToBlack = true;
				sceneTransition.fadeFromBlack = true;
				sceneTransition.play();
				
				sceneTransition.onTransitionComplete += new VoidEvent(transitionComplete);
			}

			// The game-started analytics event is sent only on a fresh start, not on reload.
			if(!reload)
			{
				Analytics.AddDeltaGameStartedEvent();
			}
		}
		
	}
	/// <summary>
	/// Same faded transition as transitionToSceneFromTitle, with movieID also set on the transition
	/// before it plays.
	/// </summary>
	private void transitionToSceneViaMovie(string newSceneID, string movieID)
	{
		Gui_Cursor.set("idle");
		sceneTransition = new SceneTransition(this,
		                                      guiManager,
		                                      currentScene,
		                                      newSceneID);
		
		sceneTransition.fadeToBlack = true;
		sceneTransition.fadeFromBlack = true;
		sceneTransition.movieID = movieID;
		sceneTransition.play();
		
		sceneTransition.onTransitionComplete += new VoidEvent(transitionComplete);
	}
	private void transitionToSceneFromTitle(string newSceneID)
	{
		Gui_Cursor.set("idle");
		sceneTransition = new SceneTransition(this,
		                                      guiManager,
		                                      currentScene,
		                                      newSceneID);
		
		sceneTransition.fadeToBlack = true;
		sceneTransition.fadeFromBlack = true;
		sceneTransition.play();
		
		sceneTransition.onTransitionComplete += new VoidEvent(transitionComplete);
	}
	/// <summary>
	/// Clearing the reference stops update from driving the transition and lets mouseDown and
	/// sceneChangeRequest act again.
	/// </summary>
	private void transitionComplete()
	{
		sceneTransition = null;
	}
	/// <summary>
	/// Tears the scene down in order: services are notified, and the scene's state is copied into
	/// the profile in memory before cleanup so loadSceneStateFromMemory can restore it later. The
	/// change-request handler is detached so the destroyed scene can no longer start transitions.
	/// Does nothing when no scene exists.
	/// </summary>
	internal void cleanupScene()
	{
		if(currentScene != null)
		{
			Service.notifySceneChange();
			myProfileManager.currentProfile.saveSceneStateToMemory(ref currentScene);
			currentScene.cleanup();
			currentScene.onSceneChangeRequest -= sceneChangeRequest;
			currentScene.delTree();
			currentScene = null;
			GC.Collect();
		}
	}

	/// <summary>
	/// The bundle manager receives the id with a trailing slash, for example "hub/scene_hub/",
	/// together with the bundle name.
	/// </summary>
	public void loadScene(string id, string sceneBundle)
	{
		myBundleManager.TransitionToSceneBundles(id + "/", sceneBundle);
	}

	/// <summary>
	/// Replaces the current scene with scene id without a transition. The new scene is created,
	/// wired to sceneChangeRequest and the GuiManager, given any state saved for it in memory, then
	/// recorded in the profile and saved. If createScene throws, no current scene is left, because
	/// cleanupScene has already cleared it.
	/// </summary>
	public void jumpIntoScene(string id)
	{
		if(currentScene != null)
			currentScene.notifySceneTransition(id);
		m_scenename = id;
		cleanupScene();

		createScene(id);
		currentScene.onSceneChangeRequest += sceneChangeRequest;
		currentScene.guiManagerRef = guiManager;
		// Saved state is applied before the defaults, postInit and visibility steps below, so
		// those steps run on the restored scene.
		myProfileManager.currentProfile.loadSceneStateFromMemory(ref currentScene);
		myProfileManager.currentProfile.scene = currentScene.id;
		myProfileManager.currentProfile.SaveProfile();

		Main.SetSaveData();

		currentScene.SetDefaultProperties();
		currentScene.postInit();
		currentScene.processVisibilityTree(currentScene.visible);
		guiManager.gameplayGui.setPanLock(true);
		// A zero-time localUpdate runs one scene update before the first real frame.
		currentScene.localUpdate(0.0f);
		Main.instance.ResetZoom();
		Gui_InventoryBar.Instance.HideMainBar(0,.5f);
	}

	/// <summary>
	/// Drops the request when data/xml/ has no loadable file for the target scene, or when a
	/// transition is already running, so requests cannot stack. Otherwise it resets the cursor,
	/// runs finalization.perform(), clears the help box queue and plays a transition built from the
	/// request data.
	/// </summary>
	private void sceneChangeRequest(SceneTransitionData data)
	{
		XmlFile sceneData = new XmlFile("data/xml/"+data.secondSceneID);
		if(sceneData.status == false)
		{
			return;
		}

		if(sceneTransition != null)
		{
			return;
		}

		Gui_Cursor.set("idle");
		finalization.perform();
		
		
		sceneTransition = new SceneTransition(this,
		                                      guiManager,
		                                      currentScene,
		                                      data);
		
		sceneTransition.onTransitionComplete += transitionComplete;
		Service.get<Service_HelpBox>().clearHelpBoxQueue();
		
		sceneTransition.play();
	
	}
	private void initGuiManager()
	{
		guiManager = new GuiManager(this);
	}

	/// <summary>
	/// Loads data/xml/&lt;id&gt;, for example data/xml/hub/scene_hub, and builds a Scene under
	/// SceneRoot from the first &lt;scene&gt; child whose id attribute equals id. Throws when the
	/// file fails to load or no node matches.
	/// </summary>
	public Scene createScene(string id)
	{
		
		XmlFile sceneData = new XmlFile("data/xml/"+id);
		if(sceneData.status)
		{
			foreach(GCXmlNode node in sceneData.root.getChildren("scene"))
			{
				if(node.getAttribute("id") == id)
				{
					GameObject go = NGUITools.AddChild(SceneRoot);
					go.name = id;
					Scene currentScene = (Scene) go.AddComponent("Scene");
					// The field is assigned before initFromXmlNode, so Game.currentScene already
					// points at the new scene while it initializes.
					this.currentScene = currentScene;
					currentScene.transform.parent = SceneRoot.transform;
					currentScene.transform.localPosition = Vector3.zero;
					currentScene.initFromXmlNode(node);
					return currentScene;
				}
			}
		}
		else
		{
			throw new System.Exception("File not found: 'data/xml/scene_"+id+".xml'");
		}
		throw new System.Exception("Can't create scene '"+id+"'");
	}
	
	/// <summary>
	/// Advances the active transition, the current scene and then all services each frame; while
	/// paused, none of them advance. Holding W with debug or cheats on multiplies deltaTime by 30,
	/// so 0.016 s becomes 0.48 s.
	/// </summary>
	public void update(float deltaTime)
	{
		if (Input.GetKey(KeyCode.W))
		{
			if (Constants.DEBUG_MODE || Constants.CHEATS_ENABLED)
			{
				deltaTime *= 30;
			}
		}

		if(!gameIsPaused)
		{
			if(updateTransition(deltaTime) == false)
			{
				updateScene(deltaTime);
			}
			else
			{
				updateScene(deltaTime);
			}

			Service.updateAll(deltaTime);
			
			// Shows the pending tooltip once the delay set in mouseMove has passed;
			// ShowToolTip(false) resets the time to 0, which cancels it.
			if (mTooltipTime != 0.0f && mTooltipTime < Time.realtimeSinceStartup)
			{
				ShowToolTip(true);
			}
		}
		else
		{
			deltaTime = Time.realtimeSinceStartup - prevPauseTimeScale;
		}
	}
	public void lateUpdate(float deltaTime)
	{
	}
	
	/// <summary>
	/// Returns whether a transition was active and was updated this frame.
	/// </summary>
	private bool updateTransition(float deltaTime)
	{
		if(sceneTransition != null)
		{
			sceneTransition.update(deltaTime);
			return true;
		}
		return false;
	}
	private void updateScene(float deltaTime)
	{
		if(currentScene != null)
		{
			currentScene.localUpdate(deltaTime);
		}
	}
	
	public void render()
	{
		if(currentScene != null)
		{
			currentScene.OnPostRender();
		}
		
		if(sceneTransition != null)
		{
			sceneTransition.render();
		}
	}

	/// <summary>
	/// Handles debug shortcuts and does nothing while the console is open. Input is lowercased and
	/// each letter is tested separately, so one string can fire several actions. With cheats on: c
	/// toggles the console, s forces a profile save, d and i flip debug flags, r calls SetComplete
	/// on the RHog service and skips a hint whose skip bar is on, y clears PlayerPrefs, t moves
	/// every collection's last collection time back four hours, and ? turns cheats off. On the
	/// listed app ids, ? turns cheats on.
	/// </summary>
	public void keyDown(string input)
	{
		if(ConsoleRef.IsVisible)
			return;
		input = input.ToLower();

		if(Constants.CHEATS_ENABLED)
		{
			if (input.Contains("c"))
			{
				ConsoleRef.Toggle();
			}
			if (input.Contains("s"))
			{
				Debug.Log("forcing Save to server!!");
				Main.CanSave = true;
				myProfileManager.currentProfile.SaveProfile();

				Main.SetSaveData();
			}
			if (input.Contains("d"))
			{
				Constants.DEBUG_MODE = !Constants.DEBUG_MODE;
				
				if (Constants.DEBUG_MODE)
				{
					Debug.Log("Debug Mode Activated!");
				}
				else
				{
					Debug.Log("Debug Mode Deactivated!");
				}
			}
			if (input.Contains("i"))
			{
				Constants.ALL_RHOG_ITEMS_MODE = !Constants.ALL_RHOG_ITEMS_MODE;
				
				if (Constants.ALL_RHOG_ITEMS_MODE)
				{
					Debug.Log("Hardcore Mode Activated! F*** YEEEEAAAAHHHHH!!!");
				}
				else
				{
					Debug.Log("Hardcore Mode Deactivated! Wussy :P");
				}
			}
			if (input.Contains("r"))
			{
				Service_RHog rhog = Service.get<Service_RHog>();
				Service_Hint hint = Service.get<Service_Hint>();
				
				if (rhog != null)
				{
					rhog.SetComplete();
				}

				if (hint != null && hint.isSkipBarOn())
				{
					hint.skip(true);
				}
			}
			if (input.Contains("y"))
			{
				PlayerPrefs.DeleteAll();
				Debug.Log("PlayerPrefs Cleared!");
			}
			if (input.Contains("t"))
			{
				foreach (Collection collection in Collection.collections)
				{
					collection.lastCollectionTime = collection.lastCollectionTime - new System.TimeSpan(4, 0, 0);
				}
			}
			if (input.Contains("?"))
			{
				Constants.CHEATS_ENABLED =  false;
			}
		}
		else if (Main.AppID == "psinttest" || Main.AppID == "psintrelease" || Main.AppID == "mobiletest")
		{
			if (input.Contains("?"))
			{
				Constants.CHEATS_ENABLED =  true;
			}
		}
	}

	bool touchDetected = false;
	
	#region Pause game
	/// <summary>
	/// Acts only when not already paused: hides the tooltip, clears the cursor and fades in the
	/// save screen. The save screen is looked up by id once and then cached.
	/// </summary>
	public void PauseGame()
	{
		if(!gameIsPaused)
		{
			ShowToolTip(false);
			Gui_Cursor.set(string.Empty);
			gameIsPaused = true;
			
			if(SaveScreen == null)
			{
				SaveScreen = GuiManager.current.getGui("save_screen") as Gui_SaveScreen;
			}
			
			if(SaveScreen != null)
			{
				SaveScreen.FadeIn();
			}
		}
	}
	
	/// <summary>
	/// Reverses PauseGame by fading the cached save screen out; does nothing when not paused.
	/// </summary>
	public void UnPauseGame()
	{
		if(gameIsPaused)
		{
			gameIsPaused = false;
			if(SaveScreen != null)
			{
				SaveScreen.FadeOut();
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Maps the mouse from screen to world space through the game camera, then into SceneRoot's
	/// local space, and negates y; for example, local (120, -40) becomes (120, 40). Without a
	/// camera, a default Point2D is returned.
	/// </summary>
	public Point2D getMousePos()
	{
		if(gameCamera != null)
		{
			Vector3 lv = gameCamera.cachedCamera.ScreenToWorldPoint(Input.mousePosition);
			lv = SceneRoot.transform.InverseTransformPoint(lv);
			return new Point2D(lv.x, -lv.y);
		}
		return new Point2D();
	}
	/// <summary>
	/// Routes a press. It is ignored during a transition, and also while paused, after the tooltip
	/// is hidden. An exclusive help box with a target widget reports presses on the current
	/// sub-scene, or inside the widget, as target clicks; any other exclusive GUI swallows the
	/// press. An exclusive widget with no GUI gets the press only inside its bounds. Otherwise the
	/// scene handles it, only when no item is being dragged, and the cursor is refreshed when the
	/// scene accepts it.
	/// </summary>
	public void mouseDown()
	{
		if(sceneTransition != null)
		{
			return;
		}
		Point2D location = getMousePos();
		
		Gui m_curGui = exclusivity.getCurrent();
		Widget m_curGuiWidget = exclusivity.getCurrentWidget();
		ShowToolTip(false);
		
		if(gameIsPaused)
		{
			return;
		}

		if(m_curGui != null)
		{
			if(m_curGuiWidget != null && m_curGui as Gui_HelpBox)
			{
				if(currentScene.currentSubScene != null && currentScene.currentSubScene.mouseDown(location))
				{
					((Gui_HelpBox)m_curGui).onTargetClicked(m_curGuiWidget.gameObject);
				}
				if(m_curGuiWidget.isPointWithinBounds(location) && m_curGuiWidget.mouseDown(location))
				{
					((Gui_HelpBox)m_curGui).onTargetClicked(m_curGuiWidget.gameObject);
				}
			}
		}
		else if(m_curGuiWidget != null)
		{
			if(m_curGuiWidget.isPointWithinBounds(location))
			{
				m_curGuiWidget.mouseDown(location);
			}
		}
		else
		{

			InventoryItem item = guiManager.getItemInHand();
			if(item == null && currentScene != null && currentScene.mouseDown(location))
			{
				getMouseCursor(location);
			}
		}
	}
	/// <summary>
	/// With nothing in hand, the release goes to the scene. With a dragged item, the scene tries to
	/// drop it at the pointer and the GuiManager is told whether that succeeded.
	/// </summary>
	public void mouseUp()
	{
		
		Point2D location = getMousePos();
		InventoryItem item = guiManager.getItemInHand();
		if(item == null)
		{
			if(currentScene != null)
			{
				currentScene.mouseUp(location);
			}
		}
		else
		{
			bool success = currentScene.dropItem(location, item);
			guiManager.notifyItemUsed(success);
		}
	}
	/// <summary>
	/// Returns early when the pointer has not moved since the last call. Services hear every real
	/// move; the scene, cursor and tooltip are updated only outside transitions. New tooltip text
	/// restarts the delay, the same text keeps the running delay, and no text cancels and hides the
	/// tooltip.
	/// </summary>
	public void mouseMove()
	{
		Point2D mousePos = getMousePos();
		if(mousePos.x != lastMousePos.x || mousePos.y != lastMousePos.y) lastMousePos = mousePos;
		else return;
		
		Service.notifyMouseMove(mousePos);
		if(currentScene != null && sceneTransition == null)
		{
			currentScene.mouseMove(mousePos);
			
			getMouseCursor(mousePos);
			
			string currentTip = getToolTip(mousePos);
			if(string.IsNullOrEmpty(currentTip))
			{			
				mTooltipText = string.Empty;
				mTooltipTime = 0.0f;
				ShowToolTip(false);
			}
			else
			{
				if(currentTip != mTooltipText)
				{
					mTooltipText = currentTip;
					mTooltipTime = Time.realtimeSinceStartup + gameCamera.tooltipDelay;
				}
			}
		}
	}
	/// <summary>
	/// Asks the exclusive widget, or else the scene, for a cursor name and applies it. The name
	/// "illhandleit" leaves the current cursor untouched. While paused, the cursor is cleared.
	/// </summary>
	private void getMouseCursor(Point2D mouseLocation)
	{
		string cursor_type = string.Empty;
		if(gameIsPaused)
		{
			Gui_Cursor.set(string.Empty);
			return;
		}
		
		Widget m_curGuiWidget = exclusivity.getCurrentWidget();
		if(m_curGuiWidget != null)
		{
			cursor_type = string.Empty;
			cursor_type = (m_curGuiWidget as GhostGameWidget).getMouseCursor(mouseLocation);
			if(cursor_type == "illhandleit")
				return;
			
			Gui_Cursor.set(cursor_type);
			return;
		}
		cursor_type = currentScene.getMouseCursor(mouseLocation);
		if(cursor_type == "illhandleit")
			return;
		Gui_Cursor.set(cursor_type);
	}
	/// <summary>
	/// Uses the same precedence as getMouseCursor: the exclusive widget first, then the scene;
	/// returns empty while paused.
	/// </summary>
	private string getToolTip(Point2D mouseLocation)
	{
		if (gameIsPaused)
		{
			return string.Empty;
		}
		Widget m_curGuiWidget = exclusivity.getCurrentWidget();
		if(m_curGuiWidget != null)
		{
			return (m_curGuiWidget as GhostGameWidget).getToolTip(mouseLocation);
		}
		return currentScene.getToolTip(mouseLocation);
	}

	/// <summary>
	/// Passing false hides the tooltip and also cancels any pending delayed show.
	/// </summary>
	public void ShowToolTip(bool show)
	{
		if(show)
		{
			UICursorTooltip.ShowText(mTooltipText);
		}
		else
		{
			UICursorTooltip.ShowText(null);
			mTooltipTime = 0.0f;
		}
	}
	
	public void OnDrag(Vector2 delta)
	{
		if(currentScene != null)
		{
			currentScene.mouseDrag(delta);
		}
	}

	/// <summary>
	/// Start a character thought.
	/// </summary>
	public void thought(string text, string portrait, Alignment portraitSide, string script, Point2D locationOffset, string speaker)
	{
		Service.get<Service_Conversation>().startThought(text, portrait, portraitSide, script, locationOffset, speaker);
	}
	
	/// <summary>
	/// Tweens the camera to x = 0, the scene's left end, keeping y and z.
	/// </summary>
	public void PanLeft()
	{
		if(currentScene != null && gameCamera != null)
		{
			this.setCameraPosition(new Vector3(0,gameCamera.transform.localPosition.y,gameCamera.transform.localPosition.z),false);
		}
	}
	/// <summary>
	/// Tweens the camera to the largest x, which is the scene width minus the wide-screen width.
	/// </summary>
	public void PanRight()
	{
		if(currentScene != null && gameCamera != null)
			this.setCameraPosition(new Vector3(currentScene.size.x - Constants.WIDE_SCREEN_WIDTH,gameCamera.transform.localPosition.y,gameCamera.transform.localPosition.z),false);
	}
	/// <summary>
	/// Maps relativePos from 0..1 onto the pannable width; a scene 600 units wider than the screen
	/// with relativePos 0.5 gives x = 300.
	/// </summary>
	internal void setCameraPosition(float relativePos, bool snap)
	{
		if(gameCamera != null)
		{
			this.setCameraPosition(new Vector3((relativePos * (currentScene.size.x - Constants.WIDE_SCREEN_WIDTH)),gameCamera.transform.localPosition.y,gameCamera.transform.localPosition.z), snap);
		
		}
	}
	/// <summary>
	/// Moves the camera with a 0.5 s position tween, or a zero-length tween when snap is set.
	/// </summary>
	internal void setCameraPosition(Vector3 newLoc, bool snap)
	{
		if(gameCamera != null)
		{
			float tweenTime = 0.5f;
			if(snap)
				tweenTime = 0.0f;
			TweenPosition.Begin(gameCamera.gameObject, tweenTime, newLoc);
		}
	}
	/// <summary>
	/// Inverse of setCameraPosition(float): camera x divided by the pannable width, clamped to
	/// 0..1, so x = 150 with 600 units of pan gives 0.25. Scenes no wider than the screen return 0,
	/// which also avoids dividing by zero or by a negative width.
	/// </summary>
	internal float getCameraLocationIndex()
	{
		if(gameCamera != null && currentScene.size.x > Constants.WIDE_SCREEN_WIDTH)
		{
			return Mathf.Clamp01(gameCamera.transform.localPosition.x/(currentScene.size.x - Constants.WIDE_SCREEN_WIDTH));
		}
		return 0;
	}
}
