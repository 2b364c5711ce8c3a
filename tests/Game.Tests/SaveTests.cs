/*
 * Checks profile saving and loading: journal saves read back by a fresh profile, slot saves and
 * loads, a doubled level load, profile conflict checks, and online saves through Parse and
 * Facebook. Online tests turn on reachability and Main.CanSave, call Main.SetSaveData and run
 * frames for the save to finish. They then go back offline and log out so the next test starts
 * offline with no user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using MiniJSON;
using Parse;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	static Dictionary<string, object> Child(object state, string name)
	{
		// Walks the widget JSON: a scene's state holds childData, a dictionary of widget states by
		// name. A missing key or a value of another type throws.
		return (Dictionary<string, object>)((Dictionary<string, object>)((Dictionary<string, object>)state)["childData"])[name];
	}

	[Fact]
	public void TheJournalSavesTheProfileAndSceneStateThatTheNextStartLoadsAndOnlineParseKeepsTheWidgetsCompressed()
	{
		Visit("episode_0/save");
		Play("click 200 600\nframes 5");
		Assert.Contains("The journal is written up", Play("click 1000 400\nframes 5"));

		// A new profile, chosen and loaded the way the next start would do it, shows the saved
		// scene, variable and widget state.
		myProfile next = new myProfile();
		next.LoadCurrentProfile(next.ChooseProfile());
		Assert.Equal("episode_0/scene_save", next.scene);
		Assert.Equal(1, next.getVar("save_lantern_lit"));
		Dictionary<string, object> scenes = (Dictionary<string, object>)Json.Deserialize((string)next.UserObject["widget"]);
		Assert.Equal(true, ((Dictionary<string, object>)Child(scenes["episode_0/scene_save"], "lantern")["rawData"])["HasBeenActivated"]);

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Main.CanSave = true;
		Main.SetSaveData();
		Play("frames 10");
		Application.internetReachability = NetworkReachability.NotReachable;
		Main.CanSave = false;
		// Online, the widget data is stored as bytes, while the user dictionary gives back the
		// same value the local profile holds.
		Assert.IsType<byte[]>(ParseWrapper.User["widget"]);
		Assert.Equal(myProfileManager.currentProfile.UserObject["widget"], ParseWrapper.GetUserDict()["widget"]);
		ParseWrapper.LogOut();
	}

	[Fact]
	public void ALoadedSlotGoesOnInItsSceneWithItsCoinsOnTheUiBuiltAgain()
	{
		Visit("episode_0/study");
		string coins = myProfileManager.currentProfile.NCurrency.ToString("#,##0");
		// Coins are given after saveas, so loading h_slot must bring back the coin text from
		// before the gift.
		Play("key C\nframes 30\ntype saveas h_slot\nkey Return\nframes 60\nkey C\nframes 30\ntype givecoins 300\nkey Return\nframes 60");
		Visit("episode_0/porch");
		Play("key C\nframes 30\ntype load h_slot\nkey Return\nframes 150");
		Assert.Equal("episode_0/scene_study", Game.current.currentScene.id);
		Assert.Equal(coins, GameObject.Find("UIManager/Camera/currency_bar/coinsLabel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void AProfileReloadBeforeTheGameIsMadeAgainLoadsCleanly()
	{
		// Loading ReloadProfile twice in a row must log no NullReferenceException and must still
		// reach a scene.
		Application.LoadLevel("ReloadProfile");
		Application.LoadLevel("ReloadProfile");
		Assert.DoesNotContain("NullReferenceException", log.ToString());
		Play("frames 150");
		Assert.NotNull(Game.current.currentScene);
	}

	[Fact]
	public void AServerProfileNeverSavedDoesNotWinOverAPlayedOneOfAnotherUser()
	{
		Dictionary<string, object> played = new Dictionary<string, object> { { "userid", "0000000001" }, { "lastSave", 5L } };
		// Against an empty server dictionary, the played local profile of another userid is
		// returned as the same instance.
		Assert.Same(played, myProfileManager.currentProfile.CheckValidProfile(played, new Dictionary<string, object>(), "device"));
	}

	[Fact]
	public void TheUpsellSignsInToFacebookWhileTheBlockerWaitsAndParseLinksTheSavedUser()
	{
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Main.CanSave = true;
		Main.SetSaveData();
		Play("frames 10");
		// A fresh save leaves the Parse user unlinked, so the connect tap below is what links it.
		Assert.False(ParseFacebookUtils.IsLinked(ParseWrapper.User));

		Gui_UpsellFacebook.instance.Open();
		string output = Play("tap UIManager/Camera/facebook_upsell/connectButton\nframes 30");
		Application.internetReachability = NetworkReachability.NotReachable;
		Main.CanSave = false;
		Assert.Contains("Linked Successfully with Facebook", output);
		Assert.True(ParseFacebookUtils.IsLinked(ParseWrapper.User));
		Assert.False(Gui_UpsellFacebook.instance.gameObject.activeSelf);
		// After linking, both the upsell and the blocker shown while it waits are closed.
		Assert.False(GuiManager.current.getGui("facebook_blocker").gameObject.activeSelf);
		FB.Logout();
		ParseWrapper.LogOut();
	}

	[Fact]
	public void AServerProfileNewerAtTheFirstOnlineSaveIsOfferedAndTheLocalOneChosenIsSavedOverIt()
	{
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Main.CanSave = true;
		myProfileManager.currentProfile.SaveProfile();
		Main.SetSaveData();
		Play("frames 10");
		ParseWrapper.LogOut();
		// Logs in directly as the saved user and raises its lastSave and coins on the server, so
		// the next save finds a newer server profile.
		ParseUser server = ParseUser.LogInAsync(Main.UserID, ParseWrapper.LogInPassword()).Result;
		server["lastSave"] = 4102444800L;
		server["ncurrency"] = 9999;
		server.SaveAsync();
		ParseUser.LogOut();
		Main.SetSaveData();
		Play("frames 10");
		Assert.True(Gui_ConfirmProfileWindow.instance.gameObject.activeSelf);
		Assert.Equal("9999", Gui_ConfirmProfileWindow.instance.serverCoinsLabel.text);

		// Choosing the local profile saves it over the server one, so the server lastSave then
		// matches the local one.
		string output = Play("tap UIManager/Camera/confirm_profile/localButton\nframes 30");
		Application.internetReachability = NetworkReachability.NotReachable;
		Main.CanSave = false;
		Assert.Contains("Saved User", output);
		Assert.False(Gui_ConfirmProfileWindow.instance.gameObject.activeSelf);
		Assert.Equal(myProfileManager.currentProfile.UserObject["lastSave"], ParseWrapper.User["lastSave"]);
		ParseWrapper.LogOut();
	}

	[Fact]
	public void ASaveOfAParseUserDeletedOnTheServerInvalidatesTheSessionOnTheErrorScreen()
	{
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Main.CanSave = true;
		myProfileManager.currentProfile.SaveProfile();
		Main.SetSaveData();
		Play("frames 10");
		// Deleting the user on the server makes the next save fail with ObjectNotFound. That
		// failure invalidates the session, shows the error screen and turns saving off, so the
		// test turns saving back on and hides the screen.
		ParseWrapper.User.DeleteAsync();
		Main.SetSaveData();
		Play("frames 10");
		Application.internetReachability = NetworkReachability.NotReachable;
		Main.CanSave = false;
		Assert.Contains("Session invalidated: Parse returned an exception while saving: ObjectNotFound", log.ToString());
		Assert.True(ErrorScreen.instance.gameObject.activeSelf);
		Assert.StartsWith("Parse returned an exception while saving: ObjectNotFound: Object not found for update.", ErrorScreen.instance.errorLabel.text);
		Assert.False(Main.SavingEnabled);
		Main.SavingEnabled = true;
		ErrorScreen.instance.gameObject.SetActive(false);
		ParseWrapper.LogOut();
	}

	[Fact]
	public void OnlineSavesGoOnPastATimeoutAReferralParameterWithoutValueAFailedLoginOrQueryAndAModifiedUserAtLogin()
	{
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Main.CanSave = true;
		Main.SetUserID("online_saves");
		myProfileManager.currentProfile.SaveProfile();
		// The referral carries a campaign parameter without a value. The save still succeeds and
		// stores utm_source in userInfo.
		myProfileManager.currentProfile.UserObject["newlyAcquired"] = "https://pendulum.example/?utm_source=mail&utm_campaign";
		Main.SetSaveData();
		Assert.Contains("Saved User", Play("frames 10"));
		myProfileManager.currentProfile.UserObject.Remove("newlyAcquired");
		Assert.Equal("mail", ((ParseObject)ParseWrapper.User["userInfo"])["utm_source"]);

		// One injected timeout on a ParseObject save does not stop saving.
		ParseObject.NextFailure = new ParseException(ParseException.ErrorCode.Timeout, "The request timed out.");
		Assert.Contains("Saved User", Play("type s\nframes 10"));

		string server = Directory.CreateTempSubdirectory("server").FullName;
		// A fake login response whose servertime is one hour ahead sets ServerTimeDiff near 3600
		// seconds. The range allows for the seconds spent running.
		File.WriteAllText(Path.Combine(server, "login"), "{\"data\":{\"version\":0,\"modifiedUser\":true,\"servertime\":" + (long)(DateTime.Now.AddHours(1) - new DateTime(1970, 1, 1)).TotalSeconds + "}}");
		Main.AppURL = "file://" + server;
		ParseWrapper.LogOut();
		Main.SetSaveData();
		Play("frames 10");
		Main.AppURL = string.Empty;
		Assert.InRange(Main.ServerTimeDiff, 3590, 3610);
		Main.ServerTimeDiff = 0;

		ParseWrapper.LogOut();
		// A timed-out login leaves no user but does not pause the game.
		ParseObject.NextFailure = new ParseException(ParseException.ErrorCode.Timeout, "The request timed out.");
		Main.SetSaveData();
		Play("frames 10");
		Assert.Null(ParseWrapper.User);
		Assert.False(Game.current.gameIsPaused);
		Main.SavingEnabled = true;
		ErrorScreen.instance.gameObject.SetActive(false);

		Main.SetSaveData();
		Play("frames 10");
		FB.LocalUserId = "5";
		// A failed user query during the Facebook link does not stop the link from succeeding.
		ParseQuery<ParseUser>.NextFailure = new WebException("The request timed out.");
		Gui_UpsellFacebook.instance.Open();
		Assert.Contains("Linked Successfully with Facebook", Play("tap UIManager/Camera/facebook_upsell/connectButton\nframes 30"));
		Assert.False(Game.current.gameIsPaused);
		FB.Logout();
		ParseWrapper.LogOut();

		// A failed ParseObject query while linking still leaves user info present.
		ParseQuery<ParseObject>.NextFailure = new ParseException(ParseException.ErrorCode.Timeout, "The request timed out.");
		Gui_UpsellFacebook.instance.Open();
		Play("tap UIManager/Camera/facebook_upsell/connectButton\nframes 30");
		Application.internetReachability = NetworkReachability.NotReachable;
		Main.CanSave = false;
		Assert.True(ParseWrapper.HasUserInfo);
		// Deletes the test user and sets the Facebook id back to 1 before logging out.
		ParseWrapper.User.DeleteAsync();
		FB.Logout();
		FB.LocalUserId = "1";
		ParseWrapper.LogOut();
	}
}
