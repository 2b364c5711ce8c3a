/*
 * Checks the social features against FB and Parse data that the tests seed themselves. Friends
 * added to FB.Friends must become profile neighbours after connecting, and an incoming gift must
 * be accepted from the inbox. Gifts are sent from the gifting window and asks from the shop. The
 * second test stores a friend's weekly score as a UserInfo object and expects it to top the ranked
 * result, then signs in as another user whose stored scores must fill the profile. FB and the
 * profile outlive each test in the collection, so each test undoes what it seeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Parse;
using Xunit;

public class FriendTests : GameTest
{
	[Fact]
	public void TheSignedInPlayerSeesFriendsAcceptsAGiftInTheInboxAndSendsOneFromTheGiftingWindow()
	{
		FB.Friends.Add(new FBUser { Id = "2", Name = "Ann Lee", Installed = true });
		FB.Friends.Add(new FBUser { Id = "3", Name = "Bob Ray", Installed = true });
		// Request data is a kind and an item joined by a comma, the same shape the sent requests
		// are checked against below.
		FB.IncomingRequests.Add(new FBRequest { Id = "request1", From = FB.Friends[0], Data = "gift,gift_tea" });
		// The counter is read before the visit so the check after accepting can compare against
		// it, whatever earlier tests left there.
		int gifts = myProfileManager.currentProfile.getVar("tab_gifts_recieved");
		Visit("episode_0/friends");
		FB.Offline = true;
		// FB.Offline is set only while the click and the connect tap run. The neighbours are
		// checked after 150 more frames with it cleared.
		Play("click 200 600\nframes 20\ntap UIManager/Camera/facebook_upsell/connectButton\nframes 30");
		FB.Offline = false;
		Play("frames 150");
		// The first name comes from the friend's full name "Ann Lee".
		Assert.Equal("Ann", myProfileManager.currentProfile.GetNeighbour("2").FirstName);
		Assert.Equal(NeighbourItem.ENeighbourType.NEIGHBOUR, myProfileManager.currentProfile.GetNeighbour("3").NeighbourType);

		FB.Offline = true;
		Play("click 600 600\nframes 30");
		FB.Offline = false;
		Play("frames 150");
		// The first inbox item template found under the inbox window is taken as the seeded
		// request.
		Gui_InboxItemTemplate message = GuiManager.current.getGui("inbox").GetComponentInChildren<Gui_InboxItemTemplate>();
		Assert.Equal(AppRequestType.GIFT, message.MyAppRequest.RequestType);
		Assert.StartsWith("Ann ", message.description.text);
		Play("tap UIManager/Camera/inbox/messageGrid/messageTemplate(Clone)/acceptButton\nframes 10\ntap UIManager/Camera/inbox/closeButton\nframes 30");
		// The counter name is kept as the profile spells it.
		Assert.Equal(gifts + 1, myProfileManager.currentProfile.getVar("tab_gifts_recieved"));
		Assert.Equal(ItemStatus.IN_HAND, myProfileManager.currentProfile.getItem("gift_tea").Status);
		Assert.Empty(FB.IncomingRequests);

		Play("click 1000 600\nframes 30\ntap UIManager/Camera/gifting_window/giftGrid/000_gift_tea/sendButton\nframes 30");
		FBRequest sent = FB.SentRequests.Last();
		Assert.Equal("gift,gift_tea", sent.Data);
		// The gift must go to both installed friends, in the order they were added.
		Assert.Equal(new[] { "2", "3" }, sent.To);
		Assert.False(myProfileManager.currentProfile.GetNeighbour("2").CanGiftToFriend);

		// The shop's gift button on the lantern must send an ask request with its own title rather
		// than a gift.
		Play("tap UIManager/Camera/inventory/shopButton\nframes 30\ntap UIManager/Camera/shop/tools/dragPanel/PageGrid/PageTemplate(Clone)/0_shop_lantern/giftButton\nframes 30\ntap UIManager/Camera/shop/closeButton\nframes 30");
		Assert.Equal("ask,shop_lantern", FB.SentRequests.Last().Data);
		Assert.Equal("A lantern, please", FB.SentRequests.Last().Title);
		Assert.False(myProfileManager.currentProfile.GetNeighbour("3").CanAskFriend);
		// Seeded friends, neighbours and both sign-ins are undone so later tests in the collection
		// start signed out with no friends.
		FB.Friends.Clear();
		myProfileManager.currentProfile.neighbours.Clear();
		FB.Logout();
		ParseWrapper.LogOut();
	}

	[Fact]
	public void AFriendsWeeklyScoreFromTheServerRanksOnTheLeaderboardAndTheRoundIsShared()
	{
		FB.Friends.Add(new FBUser { Id = "2", Name = "Ann Lee", Installed = true });
		ParseObject info = new ParseObject("UserInfo");
		info["userID"] = "2";
		info["level"] = 4;
		// The score is nested under the round id, then under the score kind.
		info["scores"] = new Dictionary<string, object> { ["hob_parlor"] = new Dictionary<string, object> { ["weeklyScore"] = 99999 } };
		info.SaveAsync();
		Visit("episode_0/friends");
		Play("click 200 600\nframes 20\ntap UIManager/Camera/facebook_upsell/connectButton\nframes 30");
		Visit("episode_0/hob");
		Play("click 250 400\nframes 60\ntap UIManager/Camera/hob_ranked_confirm/playButton\nframes 200");
		// The same seven clicks as in HobTests must finish the ranked parlor round.
		Play("click 100 700\nclick 300 700\nclick 500 700\nclick 700 700\nclick 900 700\nclick 100 150\nclick 300 150\nframes 400");
		Gui_HOBRankedCompleteWindow result = (Gui_HOBRankedCompleteWindow)GuiManager.current.getGui("hob_ranked_complete");
		Assert.Equal("Ann", result.scoreSlots[0].nameLabel.text);
		// The seeded 99999 must be shown with a group separator and must rank above the player's
		// own score.
		Assert.Equal("99,999", result.scoreSlots[0].scoreLabel.text);
		// Slot 1 shows the raw text key, not translated text.
		Assert.Equal("ui_hob_ranked_complete_self", result.scoreSlots[1].nameLabel.text);

		Play("tap UIManager/Camera/hob_ranked_complete/scoreSlots1/shareButton\nframes 10\ntap UIManager/Camera/hob_ranked_complete/closeButton\nframes 200");
		Assert.Equal("A sharp eye", FB.Posts.Last().Title);
		Assert.False(result.scoreSlots[1].shareButton.isEnabled);
		FB.Logout();
		ParseWrapper.LogOut();

		FB.LocalUserId = "6";
		// Unix seconds three days before server time. If server time were 400000 seconds past the
		// epoch, this gives 400000 - 259200 = 140800.
		long threeDaysAgo = (long)(Main.ServerTimestamp.AddDays(-3) - new DateTime(1970, 1, 1)).TotalSeconds;
		ParseObject mine = new ParseObject("UserInfo");
		mine["userID"] = FB.LocalUserId;
		mine["scores"] = new Dictionary<string, object> { ["hob_parlor"] = new Dictionary<string, object> { ["dailyScore"] = 88888, ["dailyDatePosted"] = threeDaysAgo, ["weeklyScore"] = 88888, ["weeklyDatePosted"] = threeDaysAgo, ["monthlyScore"] = 88888, ["monthlyDatePosted"] = threeDaysAgo, ["alltimeScore"] = 88888, ["alltimeDatePosted"] = threeDaysAgo } };
		mine.SaveAsync();
		Gui_UpsellFacebook.instance.Open();
		Play("tap UIManager/Camera/facebook_upsell/connectButton\nframes 30");
		// Scores posted three days ago must still count as weekly and monthly scores for the newly
		// signed-in user.
		Assert.Equal(88888, NeighbourItem.Self.GetRhogScore("hob_parlor", NeighbourItem.ScoreType.WEEKLY));
		Assert.Equal(88888, NeighbourItem.Self.GetRhogScore("hob_parlor", NeighbourItem.ScoreType.MONTHLY));
		// Both stored objects are deleted and the local user id goes back to "1" so later tests
		// see none of this data.
		mine.DeleteAsync();
		info.DeleteAsync();
		FB.Friends.Clear();
		myProfileManager.currentProfile.neighbours.Clear();
		FB.Logout();
		FB.LocalUserId = "1";
		ParseWrapper.LogOut();
	}
}
