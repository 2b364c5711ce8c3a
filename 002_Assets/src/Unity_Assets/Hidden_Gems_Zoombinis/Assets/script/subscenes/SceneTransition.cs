/*
 * Drives a scene change as a linear state machine through the Mode values: fading to a colour,
 * unloading, an optional movie, starting the load, a loading screen, entering the new scene,
 * post-load windows and fading back in. play() resolves the target scene and its bundle and starts
 * the sequence, and the owner must then call update every frame. nextMode() runs the entry work of
 * the following mode and, unless the case returns, schedules the next step through nextModeSafe(),
 * so by default each stage lasts one update. Stages that return instead wait for update or for the
 * loader window's LoadingFadeComplete callback to advance.
 */
using UnityEngine;

public class SceneTransition
{
	public Game game;
	public GuiManager guiManager;
	
	private string secondSceneID = string.Empty;
	private string firstSceneID = string.Empty;
	private string sceneBundle = string.Empty;
	public string instanceID = string.Empty;
	public string movieID = string.Empty;
	
	public Scene firstScene;
	public Scene secondScene;
	
	public bool fadeToBlack;
	public Color fadeToColor = new Color(0.0f,0.0f,0.0f,0.0f);
	
	public bool fadeOutMusic;
	
	public bool fadeFromBlack;
	public Color fadeFromColor = new Color(0.0f,0.0f,0.0f,0.0f);
	
	public bool fadeFromBlackWhenUnblurring = true;
	
	public Material fadeMaterial;
	
	bool unblurEffect;
	
	static int instanceCount = 0;
	
	public enum Mode
	{
		IDLE = 0,
		FADING_TO_BLACK,
		UNLOADING_SCENE,
		PLAYING_A_VIDEO,
		BEGINNING_LOAD,
		FADING_TO_LOADING_SCREEN,
		LOADING_NEXT_SCENE,
		ENTERING_SCENE,
		RELOADING_GUI,
		FADING_FROM_LOADING_SCREEN,
		FADING_FROM_BLACK,
		COMPLETE,
	};
	
	Mode mode = Mode.IDLE;
	/// <summary>
	/// Set by nextModeSafe and consumed at the start of update, so a mode change requested during a
	/// callback or an entry action happens on the following update rather than re-entering nextMode
	/// at once.
	/// </summary>
	bool nextModeDelayFlag;
	
	Gui darkness;
	
	Gui_SceneLoading sceneLoader;
	
	public VoidEvent onTransitionComplete;
	
	public SceneTransition(Game game, GuiManager guiManager, Scene currentScene, string nextSceneID)
	{
		this.game = game;
		this.guiManager = guiManager;
		this.firstScene = currentScene;
		this.secondSceneID = nextSceneID;
		if (currentScene != null)
		{
			this.firstSceneID = currentScene.id;
		}
		
		// The instance is the path before the last slash: "hub/main" gives "hub" and "a/b/c" gives
		// "a/b". A bare ID keeps the game's current instance.
		if (nextSceneID.Contains("/"))
		{
			this.instanceID = nextSceneID.Substring(0,nextSceneID.LastIndexOf("/"));
		}
		else
		{
			this.instanceID = game.CurrentInstance;
		}
		
		instanceCount ++;
	}
	
	/// <summary>
	/// Copies every fade, movie and instance setting from the data. firstSceneID stays empty when
	/// there is no current scene, and RELOADING_GUI treats that as arriving with no previous scene.
	/// </summary>
	public SceneTransition(Game game, GuiManager guiManager, Scene currentScene, SceneTransitionData data)
	{
		this.game = game;
		this.guiManager = guiManager;
		this.firstScene = currentScene;
		this.secondSceneID = data.secondSceneID;
		if (currentScene != null)
		{
			this.firstSceneID = currentScene.id;
		}
		this.movieID = data.movieID;
		this.fadeToBlack = data.fadeToBlack;
		this.fadeFromBlack = data.fadeFromBlack;
		this.fadeFromBlackWhenUnblurring = data.fadeFromBlackWhenUnblurring;
		this.unblurEffect = data.unblurEffect;
		this.fadeOutMusic = data.fadeOutMusic;
		this.fadeToColor = data.fadeToColor;
		this.fadeFromColor = data.fadeFromColor;
		this.instanceID = data.instanceID;
		instanceCount ++;
	}
	
	public Mode CurrentMode
	{
		get{return this.mode;}
	}
	
	public void update(float deltaTime)
	{
		if (nextModeDelayFlag)
		{
			nextModeDelayFlag = false;
			nextMode();
		}
	
		switch (mode)
		{
			case Mode.IDLE:
			{
				break;
			}
			case Mode.FADING_TO_BLACK:
			{
				// Keeps the target colour but moves only the alpha toward 1 by deltaTime /
				// Constants.FADE_DURATION per update, advancing once alpha reads exactly 1.
				guiManager.masterDarkness = new Color(this.fadeToColor.r,
													  this.fadeToColor.g,
													  this.fadeToColor.b,
													  GCTools.approachValue(guiManager.masterDarkness.a, 1.0f, deltaTime / Constants.FADE_DURATION ));
				if (guiManager.masterDarkness.a == 1.0f)
				{
					nextMode();
				}
				break;
			}
			case Mode.UNLOADING_SCENE:
			{
				// Waits here while a save is in progress. The UNLOADING_SCENE entry returns
				// without scheduling when saving, so this poll is what moves the transition on.
				if (!ParseWrapper.IsSaving)
					nextModeSafe();
				break;
			}
			case Mode.PLAYING_A_VIDEO:
			{
				break;
			}
			case Mode.BEGINNING_LOAD:
			{
				break;
			}
			case Mode.FADING_TO_LOADING_SCREEN:
			{
				if (myBundleManager.IsDoneLoadingScenes())
				{
					nextMode();
				}
				break;
			}
			case Mode.LOADING_NEXT_SCENE:
			{
				if (myBundleManager.IsDoneLoadingScenes())
				{	
					nextMode();
				}
				break;
			}
			case Mode.ENTERING_SCENE:
			{
				break;
			}
			case Mode.RELOADING_GUI:
			{
				break;
			}
			case Mode.FADING_FROM_BLACK:
			{
				guiManager.masterDarkness = new Color(this.fadeFromColor.r,
													  this.fadeFromColor.g,
													  this.fadeFromColor.b,
													  GCTools.approachValue(guiManager.masterDarkness.a, 0.0f, deltaTime / Constants.FADE_DURATION ));
				if (guiManager.masterDarkness.a == 0.0f)
				{
					nextMode ();
				}
				break;
			}
			case Mode.COMPLETE:
			{
				break;}
		}
	}
	
	public void render()
	{
	}
	
	public void play()
	{
		// A move from a hub scene to an episode resumes the profile's last episode scene instead,
		// when one is recorded.
		if (this.firstScene != null &&
			this.firstScene.id.Contains("hub/") && 
			EpisodeManager.IsEpisode(secondSceneID) &&
			!string.IsNullOrEmpty(myProfileManager.currentProfile.lastScene) &&
			myProfileManager.currentProfile.lastScene.Contains("episode"))
		{
			secondSceneID = myProfileManager.currentProfile.lastScene;
		}
		
		
		// The scene XML must exist and supplies the bundle name. If it is missing, only a log line
		// is written and the transition stays IDLE.
		XmlFile xmlFile = new XmlFile("data/xml/" + secondSceneID);
		
		if (xmlFile.status == true)
		{
			sceneBundle = xmlFile.root.getChild("scene").getAttribute("name");
			nextModeSafe();
		}
		else
		{
			Debug.Log("Scene \"" + secondSceneID + "\" does not exist.");
		}
	}
	
	void cleanupMode()
	{
	}
	
	void nextModeSafe()
	{
		nextModeDelayFlag = true;
	}
	
	void nextMode()
	{
		cleanupMode();
		mode = mode + 1;
		switch(mode)
		{
			case Mode.IDLE:
			{
				break;
			}
			case Mode.FADING_TO_BLACK:
			{
				if (this.fadeOutMusic == true)
					AmbientSound.stopAll();
				Gui_Cursor.instance.ToolTipText = string.Empty;
				// Without fadeToBlack the screen goes fully dark at once and the stage ends on the
				// next update. With it, alpha starts at 0 and update ramps it up, so this case
				// returns without scheduling.
				if (fadeToBlack == false)
				{
					//I think we call this to immediately assign the new color to the 
					//masterdarkness color
					guiManager.masterDarkness = new Color(guiManager.masterDarkness.r,
														  guiManager.masterDarkness.g,
														  guiManager.masterDarkness.b,
														  1.0f);
				}
				
				if (fadeToBlack == true)
				{
					//I think we call this to immediately assign the new color to the 
					//masterdarkness color
					guiManager.masterDarkness = new Color(guiManager.masterDarkness.r,
														  guiManager.masterDarkness.g,
														  guiManager.masterDarkness.b,
														  0.0f);
					return;
				}
				break;
			}
			case Mode.UNLOADING_SCENE:
			{ 
				Service.get<Service_Scripting>().runOut();
				Resources.UnloadUnusedAssets();
				if (ParseWrapper.IsSaving)
					return;
				break;
			}
			case Mode.PLAYING_A_VIDEO:
			{
				if (movieID != string.Empty)
				{
					// The movie ID gets a .mp4 suffix, so "intro" plays "intro.mp4". When movieID
					// is empty the stage is skipped on the next update.
					Handheld.PlayFullScreenMovie(movieID + ".mp4", Color.black, FullScreenMovieControlMode.Hidden);
					nextModeSafe();
					return;
				}
				break;
			}
			case Mode.BEGINNING_LOAD:
			{
				if (secondSceneID.Contains("/"))
					game.CurrentInstance = secondSceneID.Substring(0,secondSceneID.LastIndexOf("/"));
				myBundleManager.newLoadStarted = true;
				game.loadScene(secondSceneID,sceneBundle);
				// Records resume points: episode scenes go to lastScene and other scenes to
				// lastExplorationScene. Scenes whose ID contains "rhog" are not recorded.
				if (secondSceneID != string.Empty &&
					secondSceneID.Contains("rhog") == false)
				{
					if(EpisodeManager.IsEpisode(this.secondSceneID))
						myProfileManager.currentProfile.lastScene = this.secondSceneID;
					else
						myProfileManager.currentProfile.lastExplorationScene = this.secondSceneID;
				}
				
				//rHog specific
				if (secondSceneID.Contains("rhog") == true)
				{	
					
					// rhog scenes show the rhog bar. In the else branch other scenes hide it, pick
					// the inventory or friends tab by whether the target is an episode, and update
					// IsPlayerWithinEpisode.
					Gui_RHogBar rBar = guiManager.getGui("rhog_bar") as Gui_RHogBar;
					
					if (rBar != null)
					{
						rBar.ShowBarForRHob(true);
					}
				}
				else
				{
					Gui_RHogBar rBar = guiManager.getGui("rhog_bar") as Gui_RHogBar;
					
					if (rBar != null)
					{
						rBar.ShowBarForRHob(false);
					}
					
					Gui_InventoryBar inventoryBar = guiManager.getGuiSafe("inventory",false) as Gui_InventoryBar;
					if (inventoryBar != null && EpisodeManager.IsEpisode(secondSceneID))
					{
						inventoryBar.SetToInventoryTab();
					}
					if (inventoryBar != null && !EpisodeManager.IsEpisode(secondSceneID))
					{
						inventoryBar.SetToFriendsTab();
					}
					EpisodeManager.IsPlayerWithinEpisode = EpisodeManager.IsEpisode(secondSceneID);
				}
				break;
			}
			case Mode.FADING_TO_LOADING_SCREEN:
			{
				// The loader window is faded in only while bundles are still loading. Without the
				// window, the advance is scheduled directly.
				if (myBundleManager.IsDoneLoadingScenes() == false)
				{
					if (this.sceneLoader == null)
					{
						this.sceneLoader = GuiManager.current.getGui("scene_loader") as Gui_SceneLoading;
					}
					
					if (this.sceneLoader != null)
						this.sceneLoader.FadeIn(this);
					else
						this.nextModeSafe();
				}
				break;
			}
			case Mode.LOADING_NEXT_SCENE:
			{
				// If loading is still running, the case returns and update polls until it
				// finishes.
				if (myBundleManager.IsDoneLoadingScenes())
				{
					break;
				}
				return;
			}
			case Mode.ENTERING_SCENE:
			{
				game.jumpIntoScene(secondSceneID);
				TextureManager.uncacheScene(firstScene);
				// Alpha is forced back to 1 after entering, so the new scene stays covered until
				// the fade-from stages.
				guiManager.masterDarkness = new Color(guiManager.masterDarkness.r,
													  guiManager.masterDarkness.g,
													  guiManager.masterDarkness.b,
													  1.0f);
				break;
			}
			case Mode.RELOADING_GUI:
			{
				// The promo is offered at most once per profile, since promo1 is set to 1 right
				// after, and only to unpaid players with at least 4 sessions.
				if (myProfileManager.currentProfile.getVar("promo1") == 0 &&
					Analytics.IsPaid() == false && 
					Analytics.GetTotalSessions() >= 4)
				{
					Gui_PromoWindow promoWindow = GuiManager.current.getGui("promo_window") as Gui_PromoWindow;
					promoWindow.Open("ui_promo_offer","ui_promo_desc", 
									 myProfileManager.currentProfile.inventory.getPremiumPurchaseByID("diamondPromo1"),
									 1800);
					myProfileManager.currentProfile.setVar("promo1", 1);
				}
				
				// After episode_0 is complete, arriving at a hub first shows the map and queues
				// the note while _hub_tutorial is 0. Otherwise, when there was no previous scene,
				// it offers the last episode, then an affordable available episode, then the
				// collections menu once _map_tutorial reaches 2.
				if (EpisodeManager.IsComplete("episode_0") && secondSceneID.Contains("hub") == true && 
					myProfileManager.currentProfile.getVar("_hub_tutorial") == 0)
				{		
					Gui_MapScreen mapScreen = (Gui_MapScreen)guiManager.getGui("map");
					mapScreen.OpenMap();
					WindowQueue.Instance.Push((GuiWindow)guiManager.getGui("note"));
				}
				else if (EpisodeManager.IsComplete("episode_0") && secondSceneID.Contains("hub") == true && 
						 string.IsNullOrEmpty(this.firstSceneID) == true)
				{
					var availableID = EpisodeManager.GetAvailableEpisodeID();
					if (EpisodeManager.IsEpisode(myProfileManager.currentProfile.lastEpisode))
					{
						((Gui_EpisodeConfirmationWindow)GuiManager.current.getGui("ep_confirm")).
							Open (myProfileManager.currentProfile.lastEpisode, string.Empty);
					}
					else
					if(!string.IsNullOrEmpty(availableID))
					{
						if (myProfileManager.currentProfile.getVar("_episode_1_firstplay") == 0 &&
							myProfileManager.currentProfile.getVar("_episode_2") > 0)
						{
							myProfileManager.currentProfile.setVar("_episode_1_firstplay", 1);
						}
						
						// The confirmation opens only when the profile's Stars cover the episode's
						// Cost, so 10 stars against a cost of 10 qualifies.
						if (myProfileManager.currentProfile.getVar("_episode_1_firstplay") >= 1 &&
							myProfileManager.currentProfile.Stars >= EpisodeManager.GetEpisodeData(availableID).Cost)
						{
							((Gui_EpisodeConfirmationWindow)GuiManager.current.getGui("ep_confirm")).
								Open (availableID, string.Empty);
						}
						else if (myProfileManager.currentProfile.getVar("_map_tutorial") >= 2)
						{
							((Gui_Collections)guiManager.getGui("collections_window")).openMenu();
						}
					}
					else if (myProfileManager.currentProfile.getVar("_map_tutorial") >= 2)
					{
						((Gui_Collections)guiManager.getGui("collections_window")).openMenu();
					}
				}
				break;
			}
			
			case Mode.FADING_FROM_LOADING_SCREEN:
			{
				if (this.sceneLoader != null)
					this.sceneLoader.FadeOut();
				else
					this.nextModeSafe();
				break;
			}
			
			case Mode.FADING_FROM_BLACK:
			{
				// Without fadeFromBlack the darkness is cleared at once unless unblurEffect is
				// set, in which case alpha is left as it is. With fadeFromBlack, alpha starts at 1
				// and update ramps it down, so the case returns.
				if (fadeFromBlack == false)
				{
					if(unblurEffect == false)
					{
						//I think we call this to immediately assign the new color to the 
						//masterdarkness color
						guiManager.masterDarkness = new Color(guiManager.masterDarkness.r,
															  guiManager.masterDarkness.g,
															  guiManager.masterDarkness.b,
															  0.0f);
					}
				}
				else
				{
					//I think we call this to immediately assign the new color to the 
					//masterdarkness color
					guiManager.masterDarkness = new Color(guiManager.masterDarkness.r,
														  guiManager.masterDarkness.g,
														  guiManager.masterDarkness.b,
														  1.0f);
					return;
				}
				break;
			}
			case Mode.COMPLETE:
			{
				//I think we call this to immediately assign the new color to the 
				//masterdarkness color
				guiManager.masterDarkness = new Color(guiManager.masterDarkness.r,
													  guiManager.masterDarkness.g,
													  guiManager.masterDarkness.b,
													  0.0f);
				// Completion fires the callback, clears the bundle manager's new-load flag and any
				// pending advance, and returns so the transition stays in COMPLETE.
				if (onTransitionComplete != null)
				{
					onTransitionComplete();
				}
				myBundleManager.newLoadStarted = false;
				nextModeDelayFlag = false;
				return;
			}
		}
		nextModeSafe();
	}
	
	void guiManager_onMovieCompleted()
	{
		nextModeSafe();
	}
	
	
	

	/// <summary>
	/// Called by the loader window when its fade finishes. A fade to visible advances
	/// FADING_TO_LOADING_SCREEN and a fade to hidden advances FADING_FROM_LOADING_SCREEN; other
	/// calls do nothing.
	/// </summary>
	public void LoadingFadeComplete(bool isVisible)
	{
		if(this.mode == Mode.FADING_TO_LOADING_SCREEN)
		{
			if (isVisible)
			{
				this.nextModeSafe();
			}
		}
		
		if(this.mode == Mode.FADING_FROM_LOADING_SCREEN &&
			isVisible == false)
		{
			this.nextModeSafe();
		}
	}
}
