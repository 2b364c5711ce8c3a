/*
 * Drives app startup as a persistent MonoBehaviour. Start is a coroutine: it initializes the
 * platform wrappers and sets a default referrer, then waits in turn for the analytics session, the
 * Parse login and the APK expansion file. Update then polls each frame through three stages, each
 * guarded by a flag: loading settings and game data once the startup bundles and a referrer are
 * ready, choosing and loading a profile, and finally moving to the profile's last scene. The
 * static LoaderProgress records how far startup has got and feeds the progress bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class myLevelManager : MonoBehaviour
{
	private Point2D startupResolution;

	public GameObject splashScriptObj;
	
	public static string bundleList = null;

	public static float loadedPct = 0f;

	public static myLevelManager instance;

	private Service_Loot lootsvc = Service.get<Service_Loot>();

	private bool wwwIsLoaded = false;

	/// <summary>
	/// While true, Update maps startup bundle progress onto LoaderProgress.
	/// </summary>
	private bool startupLoading = false;

	/// <summary>
	/// Set by the settings stage in Update, so that stage runs at most once; InitialLevelLoaded
	/// does the same for the scene stage.
	/// </summary>
	private bool fontsAndStringsLoaded = false;

	private bool InitialLevelLoaded = false;

	public bool expansionLoaded = false;

	public static float LoaderProgress = 0f;

	public UISlider progressBar;

	public Parse.ParseInitializeBehaviour parseInitScript;

	private WWW wwwBundles;

	private WWW wwwStartup;

	static myLevelManager()
	{
	}
	
	private IEnumerator Start()
	{
		instance = this;
        ParseWrapper.Initialize(this.parseInitScript);
		LoaderProgress = 0.1f;
		DontDestroyOnLoad(base.gameObject);

        FaceBookWrapper.Initializer();
		GooglePlayStoreWrapper.init();// Initializing google for further use
        SupportWrapper.Initialize();
		
        Resolution res = Screen.currentResolution;
        // Keeps the current width and height and only forces full screen.
        Screen.SetResolution(res.width, Screen.currentResolution.height, true);
        // Update's settings stage waits for a non-empty referrerUrl; this default meets that gate,
        // and deepLinkRecieved can replace it.
        Main.referrerUrl = "mobile";

        Main.SetInitialArguments();
        
		// Each yield on StartCoroutine waits for that coroutine to finish, so the login starts
		// only after the analytics session, and bundle loading only after the login.
		yield return StartCoroutine(Analytics.StartSession());
		
        yield return StartCoroutine(ParseWrapper.LogIn(Main.UserID, ParseWrapper.LogInPassword()));

        LoaderProgress = 0.3f;
        
		Debug.Log("Begin Bundle Loading*****************");
		yield return StartCoroutine(beginBundleLoading());
	}

    private void deepLinkRecieved(FBResult result)
    {
        // Empty or null text keeps the current referrer.
        if (!String.IsNullOrEmpty(result.Text))
        {
            Main.referrerUrl = result.Text;
        }
    }

    private void conversionDataRecieved()
    {
    }

	/// <summary>
	/// In non-debug builds waits for the main OBB expansion file and opens it through WWW; debug
	/// builds mark the expansion loaded at once.
	/// </summary>
	public IEnumerator beginBundleLoading()
	{
		if (!UnityEngine.Debug.isDebugBuild)
		{
			Debug.Log("*******************Going to load expansion!!");
			string obbPath = null;
			var expPath = GooglePlayDownloader.GetExpansionFilePath();
			if (expPath == null) 
			{
				AN_PoupsProxy.showMessage("External Storage Required", "Secret of the Pendulum requires 300MB of external storage to download the required game assets");
			}
			else 
			{
				obbPath = GooglePlayDownloader.GetMainOBBPath (expPath);
				if (obbPath == null) {
					GooglePlayDownloader.FetchOBB();
				}
			}
			// Polls once per frame, with no time limit, until a path is returned.
			while (obbPath == null) {
				yield return null;
				obbPath = GooglePlayDownloader.GetMainOBBPath (expPath);
			}

			var uri = "file://" + obbPath;
			WWW www = WWW.LoadFromCacheOrDownload(uri , 0);
			yield return www;
			// A load error ends the session with a message, and expansionLoaded stays false.
			if( www.error != null )
			{
				GCTools.InvalidateSessionWithMessage("Unable to load APK expansion file.");
			}
			else
			{
				expansionLoaded = true;
			}
		}
		else
		{
			expansionLoaded = true;
		}
		yield return 0;
	}
	
	private void Update()
	{
		if (startupLoading)
		{
			// With StartupProgress from 0 to 1 this gives 0.4 to 0.9; e.g. 0.6 gives 0.7.
			LoaderProgress = 0.4f + myBundleManager.StartupProgress / 2f;
		}
		// Runs once, when the xml and startup bundles are done and a referrer is set; settings are
		// applied before the managers are built.
		if (!fontsAndStringsLoaded && myBundleManager.IsDoneLoading("xml/") && myBundleManager.IsStartupDoneLoading() && !String.IsNullOrEmpty(Main.referrerUrl))
		{	
			LoaderProgress = 0.9f;
			startupLoading = false;
			processSettings();
			// The flag is set before the try. If a constructor or ParseXML throws, the rest of the
			// try is skipped and the message is logged, yet the stage does not repeat. The sound
			// manager and the profile below are created either way.
			fontsAndStringsLoaded = true;
			try
			{
				new EpisodeManager();
				new QuestManager();
				Service.get<Service_Quests>();
				myBundleManager.ParseXML();
				Collection.InitializeCollections();
			}
			catch (Exception ex)
			{
				Debug.LogError(ex.Message);
			}
			GameObject soundsObj = new GameObject("Sound Manager");
			DontDestroyOnLoad(soundsObj);
			soundsObj.AddComponent<SoundsManager>();
			soundsObj.AddComponent<AudioListener>();
			new myProfileManager();
				if (splashScriptObj != null)
				{
					SplashScreenScript script = splashScriptObj.GetComponent<SplashScreenScript>();
					if (script != null)
					{
						script.enabled = true;
					}
					splashScriptObj = null;
				}
			// Assigning a profile here lets the next block start loading it in this same frame.
			myProfileManager.currentProfile = new myProfile();
		}
		// Runs every frame while a profile exists that is neither loaded nor loading. The
		// condition passes when offline, or when online and logged in to Parse. If ChooseProfile
		// returns null, nothing is loaded and the choice is tried again next frame.
		if (myProfileManager.currentProfile != null && !myProfileManager.currentProfile.IsLoaded && !myProfileManager.currentProfile.IsLoading)
		{
			if (ParseWrapper.User != null && ParseWrapper.InternetIsAvailable() || !ParseWrapper.InternetIsAvailable())
			{
				LoaderProgress = 0.95f;
				Dictionary<string, object> startingData = myProfileManager.currentProfile.ChooseProfile();
				if (startingData != null)
				{
					myProfileManager.currentProfile.LoadCurrentProfile(startingData);
				}
			}
		}
		// Waits for the profile to finish loading and for the DeltaDNA SDK to stop uploading, then
		// runs once.
		if (!InitialLevelLoaded && myProfileManager.currentProfile != null && myProfileManager.currentProfile.IsLoaded && !DeltaDNA.Singleton<DeltaDNA.SDK>.Instance.IsUploading)
		{
			ABTesting.Initialize();
			NotificationManager.SetDefualtNotifications();
			InitialLevelLoaded = true;
			LoaderProgress = 1f;
			// For a last scene "X", data/xml/X is read, and its scene child's name attribute is
			// passed along with "X/".
			XmlFile sceneFile = new XmlFile("data/xml/" + myProfileManager.currentProfile.lastExplorationScene);
			if (sceneFile.status)
			{
				string sceneName = sceneFile.root.getChild("scene").getAttribute("name");
				myBundleManager.TransitionToSceneBundles(myProfileManager.currentProfile.lastExplorationScene + "/", sceneName);
			}
			else
			{
				Debug.Log("Scene \"" + myProfileManager.currentProfile.lastExplorationScene + "\" does not exist.");
			}
		}
		// Before loading ends the bar shows half of LoaderProgress, at most 0.475 from 0.95. At 1
		// it shows (1 + CurrentProgress) / 2, e.g. 0.4 gives 0.7, so the second half of the bar
		// tracks the current bundles.
		if (this.progressBar != null) 
		{
			if( LoaderProgress == 1f ) {
				this.progressBar.sliderValue = (LoaderProgress + myBundleManager.CurrentProgress) / 2f;
			}
			else
			{
				this.progressBar.sliderValue = LoaderProgress / 2f;	
			}
		}
	}

	/// <summary>
	/// Reads data/xml/settings into the static Constants. Each scalar keeps its current value when
	/// its attribute is missing, because that value is passed as the default. Each list child is
	/// routed by its type attribute, and unknown types are ignored. The timer settings are skipped
	/// when Main.AppID is "psinttest"; if the file is missing, only an error is logged.
	/// </summary>
	public void processSettings()
	{
		XmlFile file = new XmlFile("data/xml/settings");
		if (file.status)
		{
			Constants.CLICKS_IN_A_ROW = GCTools.stringToInt(file.root.getAttribute("penalty_clicks_in_a_row", Constants.CLICKS_IN_A_ROW.ToString()));
			Constants.MULTI_CLICK_TIMER = GCTools.stringToFloat(file.root.getAttribute("penalty_multi_click_timer"), Constants.MULTI_CLICK_TIMER);
			Constants.TOTAL_PENALTY_TIME = GCTools.stringToFloat(file.root.getAttribute("penalty_total_time"), Constants.TOTAL_PENALTY_TIME);
			foreach (GCXmlNode node in file.root.getChildren("list"))
			{
				if (node.getAttribute("type") == "rank_levels")
				{
					processHobRanks(node);
				}
				if (node.getAttribute("type") == "levels")
				{
					processLevels(node);
				}
				if (node.getAttribute("type") == "droptables")
				{
					this.lootsvc.ProcessLootTable(node);
				}
				if (node.getAttribute("type") == "combo_levels")
				{
					processComboLevels(node);
				}
				if (node.getAttribute("type") == "default_portraits")
				{
					processDefaultPortraits(node);
				}
				if (node.getAttribute("type") == "replay_levels")
				{
					processReplayLevels(node);
				}
				if (node.getAttribute("type") == "exhibit_levels")
				{
					processExhibitLevels(node);
				}
				if (node.getAttribute("type") == "publishing")
				{
					foreach (GCXmlNode _publish in node.getChildren("publish"))
					{
						// One entry per publish child: id, title, caption, description, image and
						// shortLinkText, each read from a value attribute.
						FaceBookWrapper.AddPublishInfo(
							_publish.getChild("id").getAttribute("value"),
							_publish.getChild("list").getChild("details").getChild("title").getAttribute("value"),
							_publish.getChild("list").getChild("details").getChild("caption").getAttribute("value"),
							_publish.getChild("list").getChild("details").getChild("description").getAttribute("value"),
							_publish.getChild("image").getAttribute("value"),
							_publish.getChild("list").getChild("details").getChild("shortLinkText").getAttribute("value"));
					}
				}
			}
			Constants.INITIAL_MAX_ENERGY = GCTools.stringToInt(file.root.getAttribute("initial_max_energy", Constants.INITIAL_MAX_ENERGY.ToString()));
			Constants.ENERGY_PER_EXHIBIT_RANK = GCTools.stringToInt(file.root.getAttribute("energy_per_exhibit_rank", Constants.ENERGY_PER_EXHIBIT_RANK.ToString()));
			if(Main.AppID != "psinttest")
			{
				Constants.TIMERINMINUTES_DAILYASKGIFT = GCTools.stringToInt(file.root.getAttribute("timerInMinutes_DailyAskGift", Constants.TIMERINMINUTES_DAILYASKGIFT.ToString()));
				Constants.TIMERINMINUTES_ASKTOFRIEND = GCTools.stringToInt(file.root.getAttribute("timerInMinutes_AskToFriend", Constants.TIMERINMINUTES_ASKTOFRIEND.ToString()));
				Constants.TIMERINMINUTES_ASKTOWALL = GCTools.stringToInt(file.root.getAttribute("timerInMinutes_AskToWall", Constants.TIMERINMINUTES_ASKTOWALL.ToString()));
				Constants.TIMERINMINUTES_FRIENDTOFRIEND = GCTools.stringToInt(file.root.getAttribute("timerInMinutes_FriendToFriend", Constants.TIMERINMINUTES_FRIENDTOFRIEND.ToString()));
				Constants.TIMERINMINUTES_INVITETOFRIEND = GCTools.stringToInt(file.root.getAttribute("timerInMinutes_InviteToFriend", Constants.TIMERINMINUTES_INVITETOFRIEND.ToString()));
			}		
			Constants.SAVE_TIMER_SECONDS = GCTools.stringToInt(file.root.getAttribute("timerInSeconds_Save", Constants.SAVE_TIMER_SECONDS.ToString()));
		}
		else
		{
			Debug.LogError("Error: No settings file found!");
		}
	}
	
	/// <summary>
	/// Each list helper adds one entry per level child to a Constants collection, keyed by the id
	/// child's value parsed with GCTools.stringToInt; here the value is the total score required.
	/// </summary>
	private static void processHobRanks(GCXmlNode node)
	{
		foreach (GCXmlNode child in node.getChildren("level"))
		{
			Constants.RANK_LEVELS.Add(GCTools.stringToInt(child.getChild("id").getAttribute("value")), GCTools.stringToInt(child.getChild("total_score_required").getAttribute("value")));
		}
	}

	/// <summary>
	/// Maps each id to a ComboLevel built from its base score and timer.
	/// </summary>
	private static void processComboLevels(GCXmlNode node)
	{
		foreach (GCXmlNode gcXmlNode in node.getChildren("level"))
		{
			Constants.COMBO_LEVELS.Add(GCTools.stringToInt(gcXmlNode.getChild("id").getAttribute("value")), new ComboLevel(GCTools.stringToInt(gcXmlNode.getChild("base_score").getAttribute("value")), GCTools.stringToFloat(gcXmlNode.getChild("timer").getAttribute("value"))));
		}
	}
	
	private static void processDefaultPortraits(GCXmlNode node)
	{
		foreach (GCXmlNode gcXmlNode in node.getChildren("portrait"))
		{
			Constants.PORTRAITS.Add(GCTools.stringToInt(gcXmlNode.getChild("id").getAttribute("value")), gcXmlNode.getChild("path").getAttribute("value"));
		}
	}
	
	/// <summary>
	/// Maps each id to the total XP required.
	/// </summary>
	private static void processLevels(GCXmlNode node)
	{
		foreach (GCXmlNode gcXmlNode in node.getChildren("level"))
		{
			Constants.EXP_LEVELS.Add(GCTools.stringToInt(gcXmlNode.getChild("id").getAttribute("value")), GCTools.stringToInt(gcXmlNode.getChild("total_xp_required").getAttribute("value")));
		}
	}
	
	private static void processReplayLevels(GCXmlNode node)
	{
		foreach (GCXmlNode gcXmlNode in node.getChildren("level"))
		{
			Constants.REPLAY_LEVELS.Add(GCTools.stringToInt(gcXmlNode.getChild("id").getAttribute("value")), GCTools.stringToFloat(gcXmlNode.getChild("multiplier").getAttribute("value")));
		}
	}
	
	/// <summary>
	/// Maps each id to the total EP required.
	/// </summary>
	private static void processExhibitLevels(GCXmlNode node)
	{
		foreach (GCXmlNode child in node.getChildren("level"))
		{
			Constants.EXHIBIT_LEVELS.Add(GCTools.stringToInt(child.getChild("id").getAttribute("value")), GCTools.stringToInt(child.getChild("total_ep_required").getAttribute("value")));
		}
	}
}
