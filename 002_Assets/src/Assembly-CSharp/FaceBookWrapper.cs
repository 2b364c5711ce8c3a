/*
 * Wraps the Facebook SDK in static calls for the game. Init picks an app ID from the page URL, and
 * login passes the token to ParseWrapper. The first successful login also fetches currency and
 * pending app requests. Graph API results are kept in static fields (user JSON, currency JSON, the
 * appRequests cache) for Main and the UI to read, and failed fetches are retried through callLater
 * after five seconds. Sharing, gifting, asking and invites open SDK dialogs with the activity
 * blocker shown before and hidden in the callback. lastGift, lastAsk and lastPurchase carry
 * context from each request to its callback, so a second dialog opened before the first returns
 * overwrites them.
 */
using System;
using System.Collections;
using Parse;
using Facebook;
using System.Linq;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

class FaceBookWrapper
{
	/// <summary>
	/// Set only after opengraph XML parses successfully; it stays false after a failed load, so
	/// GetOpenGraphID tries again on its next call.
	/// </summary>
	private static bool m_objectsLoaded = false;

	public delegate void LoginCompleteEvent(bool result);
	/// <summary>
	/// One-shot listener: loginSuccessful or loginFailed invokes it with the result and then clears
	/// it, so each SignIn needs a fresh subscription.
	/// </summary>
	public static LoginCompleteEvent onLoginComplete = null;

	/// <summary>
	/// Open Graph object key -&gt; (app name -&gt; object ID for that app), filled by
	/// loadOpenGraphObjects and looked up with AppName.
	/// </summary>
	public static Dictionary<string, Dictionary<string, string>> ObjectInfos = null;

	static Dictionary<string, PublishInfo> publishInfos = new Dictionary<string, PublishInfo>();
	/// <summary>
	/// Non-invite app requests keyed by request ID; filled from the pending-requests fetch and
	/// drained by DeleteAppRequest.
	/// </summary>
	static Dictionary<string, AppRequest> appRequests = new Dictionary<string, AppRequest>();
	/// <summary>
	/// Resolved lazily by Show/HideFacebookBlocker and stays null until a GuiManager exists.
	/// </summary>
	static Gui_ActivityBlocker blocker = null;
	static Service_Loot.LootResult lastGift = null;
	static string lastAsk = string.Empty;

	/// <summary>
	/// Turns true on the first successful login; it guards the one-time fetches and stops
	/// loginFailed from reopening the login dialog.
	/// </summary>
	static bool initialized = false;

	public static string FaceBookFirstName = string.Empty;
	public static string UserInfoJson = string.Empty;
	public static string CurrencyInfoJson = string.Empty;
	static Inventory.PremiumPurchase lastPurchase = null;
	static string inviteLocation = string.Empty;

	public static string CDNLocation
	{ get { return "https://cdn.example/pendulum/assets/catalog/"; } }

	public static string AppName
	{
		get
		{
			// The debug build uses the test app name, which changes both the Open Graph ID lookup
			// and the action path in PostMemoryComplete.
			if (Debug.isDebugBuild)
				return "psinttest";
			return "secretpendulum";
		}
	}

	public static void AddPublishInfo(string publishID, string title, string caption, string description, string imageurl, string shortLink)
	{
		PublishInfo publish = new PublishInfo();
		publish.title = title;
		publish.caption = caption;
		publish.description = description;
		publish.imageurl = imageurl;
		publish.shortLink = shortLink;
		// Dictionary.Add throws if the same publishID is registered twice.
		publishInfos.Add(publishID, publish);
	}

	/// <summary>
	/// Returns true only when a new non-invite request is cached. Invites are deleted on the server
	/// at once and reported to analytics, and a known ID returns false with no effect.
	/// </summary>
	public static bool AddAppRequest(string id, string data, string senderId)
	{
		if (!appRequests.ContainsKey(id))
		{
			AppRequest request = new AppRequest(id, data, senderId);
			if (request.RequestType != AppRequestType.INVITE)
			{
				appRequests.Add(id, request);
				return true;
			}
			else
			{
				FB.API(id + "?access_token=" + FB.AccessToken, HttpMethod.DELETE, LogCallback, new WWWForm());
				Analytics.inviteReceivedEvent(senderId, id);
			}
		}
		return false;
	}

	public static int AppRequestCount
	{ get { return appRequests.Count; } }

	public static bool IsInitialized
	{ get { return initialized; } }

	/// <summary>
	/// Chooses the app ID from the page URL (dev or release paths), falling back to the live ID
	/// outside the editor and the dev ID inside it.
	/// </summary>
	public static void Initializer()
	{
		Debug.Log("Facebook Init called: logged in = " + FB.IsLoggedIn + ", initialized = " + FB.IsInitialized);
		string appid = string.Empty;

		if (Application.absoluteURL.Contains("pendulum/dev"))
			appid = "FACEBOOK_APP_ID_DEV";
		else if (Application.absoluteURL.Contains("pendulum/release"))
			appid = "FACEBOOK_APP_ID_RELEASE";
		else if (!Application.isEditor)
			appid = "FACEBOOK_APP_ID_LIVE";
		else
			appid = "FACEBOOK_APP_ID_DEV";

		// A session held under a different app ID is logged out before init, so it is not reused
		// with the new ID.
		if (!string.IsNullOrEmpty(FB.AppId) && appid != FB.AppId)
			FB.Logout();

		// After a completed login, a repeat call only refreshes user info and skips FB.Init.
		if (initialized && FB.IsLoggedIn)
		{
			GetUserInfo();
			return;
		}

		if (FB.IsInitialized)
			return;

		// OnInitComplete fires when the SDK is ready, and OnHideUnity receives the SDK's show/hide
		// notifications.
		FB.Init(OnInitComplete, appid, false, false, true, false, true, OnHideUnity, null);
	}

	public static void OnInitComplete()
	{
		if(!initialized)
			Debug.Log("Facebook Initialization complete");
	}

	/// <summary>
	/// Each &lt;object id&gt; node lists &lt;appid value="appName"&gt; children whose text is the
	/// object ID for that app. ObjectInfos is recreated on every attempt, so a failed load leaves
	/// it empty.
	/// </summary>
	private static void loadOpenGraphObjects()
	{
		if (m_objectsLoaded == true)
			return;

		ObjectInfos = new Dictionary<string, Dictionary<string, string>>();
		XmlFile xmlFile = new XmlFile("data/xml/opengraph");
		if (xmlFile.status)
		{
			foreach (GCXmlNode node in xmlFile.root.getChildren("object"))
			{
				Dictionary<string, string> perAppIds = new Dictionary<string, string>();
				foreach (GCXmlNode versionNode in node.getChildren("appid"))
				{
					perAppIds.Add(versionNode.getAttribute("value"), versionNode.text);
				}
				ObjectInfos.Add(node.getAttribute("id"), perAppIds);
			}
			m_objectsLoaded = true;
		}
	}

	/// <summary>
	/// Freezes game time while the SDK covers the game and sets it back to 1 (not to any earlier
	/// value) when the game is shown.
	/// </summary>
	static void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
		{
			UnityEngine.Time.timeScale = 0;
		}
		else
		{
			UnityEngine.Time.timeScale = 1;
		}
	}

	/// <summary>
	/// No-op when not logged in; otherwise the Parse session is ended along with the Facebook one.
	/// </summary>
	public static void LogOut()
	{
		if (FB.IsLoggedIn)
		{
			Debug.Log ("Logging out of Facebook");
			FB.Logout ();
			ParseWrapper.LogOut();
		}
	}

	public static void SignIn()
	{
		ShowFacebookBlocker();
		// The blocker shown above is hidden in LoginCallback whatever the outcome.
		FB.Login("email,user_birthday,user_friends,publish_actions", LoginCallback);
	}

	static void LoginCallback(FBResult result)
	{
		HideFacebookBlocker ();
		if (FB.IsLoggedIn)
		{
			loginSuccessful();
		}
		else
		{
			loginFailed();
		}
	}

	/// <summary>
	/// Order: the Parse login coroutine starts, the one-shot listener fires and is cleared, then
	/// user info is fetched; currency and pending requests are fetched only on the very first
	/// success.
	/// </summary>
	private static void loginSuccessful()
	{
		Debug.Log("Logged in. ID: " + FB.UserId);

		myLevelManager.instance.StartCoroutine( ParseWrapper.LogInWithFacebook( FB.UserId, FB.AccessToken, FB.AccessTokenExpiresAt ));
		if (onLoginComplete != null)
		{
			onLoginComplete( true );
			onLoginComplete = null;
		}

		GetUserInfo();

		if (!initialized)
		{
			GetCurrencyInfo();
			GetUserPendingRequests();
			initialized = true;
		}
	}

	private static void loginFailed()
	{
		if (onLoginComplete != null)
		{
			onLoginComplete( false );
			onLoginComplete = null;
		}

		// Before any successful login, a failure reopens the login dialog, so the player is
		// prompted until one succeeds.
		if (!initialized)
			SignIn();
	}

	/// <summary>
	/// Returns an empty string when the XML can't be loaded yet, the objectID is unknown, or it has
	/// no entry for the current AppName. Otherwise it returns that entry's text.
	/// </summary>
	public static string GetOpenGraphID(string objectID)
	{
		if (m_objectsLoaded == false)
		{
			// Try to load the opengraph objects.
			// This will fail if the XML is not downloaded yet.
			loadOpenGraphObjects();
			if (m_objectsLoaded == false)
			{
				Debug.LogWarning("Trying to parse opengraph.xml before xml files are loaded!");
				return string.Empty;
			}
		}

		if (ObjectInfos.ContainsKey(objectID))
		{
			Dictionary<string, string> idForApp = ObjectInfos[objectID];
			if (idForApp.ContainsKey(AppName))
				return idForApp[AppName];
		}

		Debug.LogWarning("Could not find a valid OpenGraph ID definition for '" + objectID + "' on app '" + AppName + "'.");
		return string.Empty;
	}

	public static PublishInfo getPublishInfo(string publishID)
	{
		if (publishInfos.ContainsKey(publishID))
			return publishInfos[publishID];

		Debug.LogWarning("Cannot find publishInfo for: "+publishID);
		return null;
	}
	
	public static AppRequest getAppRequest(string id)
	{
		if (appRequests.ContainsKey(id))
			return appRequests[id];

		return null;
	}

	/// <summary>
	/// Returns a fresh list, so callers can iterate it while DeleteAppRequest removes entries from
	/// the cache.
	/// </summary>
	public static List<AppRequest> getAllAppRequests()
	{
		List<AppRequest> requests = new List<AppRequest>();
		foreach (KeyValuePair<string, AppRequest> pair in appRequests)
		{
			requests.Add(pair.Value);
		}
		
		return requests;
	}
	
	/// <summary>
	/// Unknown IDs are ignored; the cache entry is removed at once, without waiting for the DELETE
	/// reply handled by the request itself.
	/// </summary>
	public static void DeleteAppRequest(string id)
	{
		AppRequest request = getAppRequest(id);
		if (request != null)
		{
			FB.API(id + "?access_token=" + FB.AccessToken, HttpMethod.DELETE, request.deleteAppRequestCallback, new WWWForm());
			appRequests.Remove(id);
		}
	}

	private static void LogCallback(FBResult response)
	{
		Debug.Log(response.Text);
	}
	
	public static void GetUserInfo() {
		ParseWrapper.HasUserInfo = false;
		FB.API("/me?fields=id,email,name,first_name,last_name,birthday,gender,locale,friends.fields(id,name,first_name,last_name,installed)", HttpMethod.GET, getUserInfoCallback);
	}

	/// <summary>
	/// On success the URL-unescaped JSON is stored and pushed to Main only when a profile exists.
	/// On error the query is retried after five seconds with this method as callback, so it repeats
	/// until it succeeds; the retry query leaves out the email field.
	/// </summary>
	static void getUserInfoCallback(FBResult result)
	{
		if (string.IsNullOrEmpty(result.Error))
		{
			UserInfoJson = WWW.UnEscapeURL(result.Text);
			if (myProfileManager.currentProfile != null)
				Main.SetUserInfoJson(UserInfoJson);
		} else {
			myLevelManager.instance.StartCoroutine(callLater(() => FB.API("/me?fields=id,name,first_name,last_name,birthday,gender,locale,friends.fields(id,name,first_name,last_name,installed)", HttpMethod.GET, getUserInfoCallback)));
		}
	}

	public static void GetCurrencyInfo() {
		FB.API("/me?fields=currency", HttpMethod.GET, getCurrencyInfoCallback);
	}

	/// <summary>
	/// Success here means Error is null. Any error reschedules GetCurrencyInfo, so the fetch
	/// repeats every five seconds until it succeeds.
	/// </summary>
	static void getCurrencyInfoCallback(FBResult result) {
		if (result.Error == null) {
			CurrencyInfoJson = result.Text;
			if( Main.instance != null )
				Main.instance.setUserCurrency( CurrencyInfoJson );
		} else {
			myLevelManager.instance.StartCoroutine(callLater(GetCurrencyInfo));
		}
	}

	/// <summary>
	/// When logged out this does nothing, which also ends the retry loop scheduled by its callback.
	/// </summary>
	public static void GetUserPendingRequests() {
		if (FB.IsLoggedIn)
		FB.API("/me/apprequests?access_token=" + FB.AccessToken, HttpMethod.GET, getUserPendingRequestsCallback, new WWWForm());
	}

	public static VoidEvent OnRequestsRecieved = null;
	/// <summary>
	/// Expects {"data":[{"id","data","from":{"id"}}]}; each entry goes through AddAppRequest, which
	/// drops invites and duplicates. Then Main gets the cached count and the one-shot
	/// OnRequestsRecieved listener fires and is cleared.
	/// </summary>
	static void getUserPendingRequestsCallback(FBResult result) {
		if (result.Error == null) {
			Dictionary<string, object> dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
			if (dict != null && dict.ContainsKey("data") ) {
				var list = dict["data"] as List<object>;
				foreach(var item in list ) {
					var messageDict = item as Dictionary<string, object>;
					var fromDict = messageDict["from"] as Dictionary<string, object>;
					AddAppRequest( messageDict["id"].ToString(), messageDict["data"].ToString(), fromDict["id"].ToString());
				}
			}
			if(Main.instance != null)
				Main.SetMessageCountFromServer( FaceBookWrapper.AppRequestCount );

			if ( OnRequestsRecieved != null )
			{
				OnRequestsRecieved();
				OnRequestsRecieved = null;
			}
		} else {
			myLevelManager.instance.StartCoroutine(callLater(GetUserPendingRequests));
		}
	}

	/// <summary>
	/// Waits on real time, not scaled time, so the five-second delay still runs out while
	/// OnHideUnity has timeScale at 0; it yields once per frame.
	/// </summary>
	static IEnumerator callLater(Action call)
	{
		float time = Time.realtimeSinceStartup + 5f;
		while (Time.realtimeSinceStartup < time)
			yield return null;
		call();
	}

	public static void RequestPurchase(Inventory.PremiumPurchase premiumPurchase)
	{
		ShowFacebookBlocker();
		TimeSpan diff = Main.ServerTimestamp - new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		// Fields are joined with "~|~": user ID, item id, quantity, item link id, and server time
		// in Unix seconds, e.g. a server time of 1970-01-01 00:01:40 gives 100.
		string data = FB.UserId + "~|~" + premiumPurchase.id + "~|~" + premiumPurchase.quantity + "~|~" + premiumPurchase.item_link_id + "~|~" + diff.TotalSeconds;
		string signedInfo = data;
		FacebookDelegate callback = requestPurchaseCallback;
		// The product URL is the CDN path plus the item id and ".html", bought in quantity 1.
		FB.Canvas.Pay(CDNLocation + premiumPurchase.id + ".html", "purchaseitem", 1, null, null, signedInfo, null, null, callback);
		lastPurchase = premiumPurchase;
	}

	/// <summary>
	/// Only a response whose status is "completed" and that has a payment_id is processed; any
	/// other result just hides the blocker.
	/// </summary>
	static void requestPurchaseCallback(FBResult result)
	{
		HideFacebookBlocker();
		string response = result.Text;
		// Decode
		response = Uri.UnescapeDataString (response);

		Dictionary<string, object> dict = Json.Deserialize(response) as Dictionary<string, object>;
		if (dict != null && dict.ContainsKey ("status") && dict.ContainsKey ("payment_id") && dict["status"].ToString() == "completed")
		{
			Main.ProcessOrdersPassThrough(dict["payment_id"].ToString());
			Analytics.PurchaseSuccessful (Analytics.PurchaseType, Analytics.PurchaseLocation, lastPurchase);
		}
	}

	public static void PostScore(int score)
	{
		// Scores are posted only while online and logged in.
		if (!InternetIsAvailable () || !FB.IsLoggedIn)
		{
			return;
		}

		Dictionary<string, string> postParams = new Dictionary<string, string>();
		postParams.Add ("score", score.ToString());
		FB.API("/me/scores", HttpMethod.POST, LogCallback, postParams);
	}

	public static void PostMemoryComplete(string memoryID)
	{
		if (!InternetIsAvailable())
		{
			return;
		}

		// If no Open Graph ID is found, the action is still posted with an empty memory value.
		string openGraphMemoryID = GetOpenGraphID(memoryID);
		
		Dictionary<string, string> postParams = new Dictionary<string, string>();
		postParams.Add("memory", openGraphMemoryID);
		FB.API("/me/"+AppName+":complete", HttpMethod.POST, LogCallback, postParams);
	}

	static void PostLink(string name, string caption, string description, string imageurl, string linkurl, string shortLink)
	{
		ShowFacebookBlocker();
		
		FB.Feed(string.Empty, linkurl, name, caption, description, imageurl, string.Empty, shortLink, linkurl, string.Empty, null, PostLinkCallback);
	}

	static void PostLinkCallback(FBResult result)
	{
		HideFacebookBlocker();
	}

	/// <summary>
	/// Returns false when publishID is unregistered. Otherwise it localizes the stored keys, puts
	/// the CDN root before the image path, opens a feed dialog linking the app's canvas page and
	/// returns true without waiting for the dialog.
	/// </summary>
	public static bool PostHobComplete(string publishID)
	{
		PublishInfo pinf = getPublishInfo(publishID);
		if (pinf != null)
		{
			string loc_title = Localization.Localize( pinf.title );
			string loc_caption = Localization.Localize( pinf.caption );
			string loc_description = Localization.Localize( pinf.description );
			string loc_imageurl = "http://cdn.example/pendulum/" + pinf.imageurl;
			string loc_shortLink = Localization.Localize ( pinf.shortLink );
			PostLink(loc_title, loc_caption,  loc_description, loc_imageurl, "https://apps.facebook.com/"+AppName+"/", loc_shortLink);
		}
		else
		{
			Debug.Log("Cannot find publishInfo for PostHobComplete: "+publishID);
			return false;
		}
		return true;
	}

	public static bool PostQuestComplete(string publishID, string QuestID)
	{
		PublishInfo pinf = getPublishInfo(publishID);
		if (pinf != null)
		{
			string loc_title = Localization.Localize( pinf.title );
			string loc_caption = Localization.Localize( pinf.caption );
			string loc_description = Localization.Localize( pinf.description );
			string loc_imageurl = "http://cdn.example/pendulum/" + pinf.imageurl;
			string loc_shortLink = Localization.Localize ( pinf.shortLink );
			string quest_title = Localization.Localize(QuestManager.GetQuestData(QuestID).Name);
			// The [QuestName] token in the localized description is replaced with the quest's
			// localized name.
			loc_description = loc_description.Replace("[QuestName]", quest_title);
			PostLink(loc_title, loc_caption,  loc_description, loc_imageurl, "https://apps.facebook.com/"+AppName+"/", loc_shortLink);
		}
		else
		{
			Debug.LogError("Cannot find publishInfo for PostQuestComplete: "+publishID);
			return false;
		}
		return true;
	}

	public static void InviteFriends(string inviteLocationString)
	{
		// Kept for the analytics event below; the dialog is limited to friends who are not app
		// users.
		inviteLocation = inviteLocationString;
		ShowFacebookBlocker();
		FB.AppRequest(
			Localization.Localize("og_invite_message"),
			null,
			new List<object>() {"app_non_users"},
			null,
			null,
			"invite",
			Localization.Localize("og_invite_title"),
			InviteCallback
			);
		Analytics.AddDesignEvent(Analytics.BuildEventString(new string[] {"invites", "open", inviteLocation}));
	}
	
	/// <summary>
	/// A result without "cancelled" should carry "to" (recipient IDs) and "request". The recipient
	/// count is added to tab_num_invites_sent, e.g. inviting three friends adds 3.
	/// </summary>
	static void InviteCallback(FBResult response)
	{
		HideFacebookBlocker();
		if (response != null && string.IsNullOrEmpty(response.Error))
		{
			Dictionary<string, object> dict = Json.Deserialize(response.Text) as Dictionary<string, object>;
			if (!dict.ContainsKey("cancelled"))
			{
				List<object> invitedFriendIDs = dict["to"] as List<object>;
				List<string> individualIds = new List<string>();

				if (invitedFriendIDs.Count > 0)
				{
					myProfileManager.currentProfile.incrementVar("tab_num_invites_sent", invitedFriendIDs.Count);
					foreach(var id in invitedFriendIDs)
					{
						individualIds.Add(id.ToString());
					}
					Analytics.inviteSentEvent(individualIds.ToArray(), dict["request"].ToString());
				}
			}
		}
	}

	/// <summary>
	/// The request data is "gift,&lt;itemId&gt;", and the dialog is limited to app users minus
	/// exclude. lastGift holds one unit of the item for the callback's analytics.
	/// </summary>
	public static void SendGift(string itemId, string[] friends, string[] exclude)
	{
		ShowFacebookBlocker();
		string itemName = Localization.Localize(itemId);
		FB.AppRequest(
			Localization.Localize("og_gift_message").Replace("%giftname", itemName),
			friends,
			new List<object>() { "app_users" },
			exclude,
			null,
			"gift," + itemId,
			Localization.Localize("og_gift_title").Replace("%giftname", itemName),
			sendGiftCallback
		);
		lastGift = new Service_Loot.LootResult();
		lastGift.Items.Add(myProfileManager.currentProfile.getItem(itemId), 1);
	}
	
	/// <summary>
	/// Stamps each recipient in FriendToFriendTimers with the server time; lastGift is cleared only
	/// when the result has no error.
	/// </summary>
	static void sendGiftCallback(FBResult result)
	{
		HideFacebookBlocker();
		if (result.Error == null) {
			Dictionary<string, object> dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
			if (dict.ContainsKey("to"))
			{
				List<object> sentTo = dict["to"] as List<object>;
				foreach(var target in sentTo)
				{
					NeighbourItem.FriendToFriendTimers[target.ToString()] = Main.ServerTimestamp;
					Analytics.giftSentEvent(target.ToString(), lastGift, "freeGift");
				}
			}
			lastGift = null;
		}
	}

	/// <summary>
	/// Does nothing when the item is not in the profile or its PublishID has no PublishInfo. The
	/// dialog reuses that PublishInfo's description and title, and the request data is
	/// "ask,&lt;itemId&gt;".
	/// </summary>
	public static void SendAsk(string itemId, string[] friends, string[] exclude)
	{
		InventoryItem item = myProfileManager.currentProfile.getItem(itemId);
		if (item != null)
		{
			PublishInfo publishInfo = FaceBookWrapper.getPublishInfo(item.PublishID);
			if(publishInfo != null)
			{
				ShowFacebookBlocker();
				FB.AppRequest(
					Localization.Localize(publishInfo.description),
					friends,
					new List<object>() { "app_users" },
					exclude,
					null,
					"ask," + itemId,
					Localization.Localize(publishInfo.title),
					sendAskCallback
					);
				lastAsk = itemId;
			}
		}
	}

	/// <summary>
	/// Stamps AskToFriendTimers for each recipient. The analytics tag is "ask" plus the item id,
	/// e.g. "askseed" for item "seed".
	/// </summary>
	static void sendAskCallback(FBResult result)
	{
		HideFacebookBlocker();
		if (result.Error == null) {
			Dictionary<string, object> dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
			if(dict.ContainsKey("to"))
			{
				List<object> sentTo = dict["to"] as List<object>;
				List<string> individualIds = new List<string>();
				foreach(var target in sentTo)
				{
					NeighbourItem.AskToFriendTimers[target.ToString()] = Main.ServerTimestamp;
					individualIds.Add(target.ToString());
				}
				Analytics.messageSentEvent(individualIds.ToArray(), "ask" + lastAsk, dict["request"].ToString());
				lastAsk = string.Empty;
			}
		}
	}

	static bool InternetIsAvailable()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Both blocker methods look up "facebook_blocker" lazily and do nothing while it can't be
	/// resolved.
	/// </summary>
	public static void ShowFacebookBlocker()
	{
		if (blocker == null && GuiManager.current != null)
			blocker = GuiManager.current.getGui("facebook_blocker") as Gui_ActivityBlocker;
		if (blocker != null)
			blocker.FadeIn();
	}
	
	public static void HideFacebookBlocker()
	{
		if (blocker == null && GuiManager.current != null)
			blocker = GuiManager.current.getGui("facebook_blocker") as Gui_ActivityBlocker;
		if (blocker != null)
			blocker.FadeOut();
	}
}
