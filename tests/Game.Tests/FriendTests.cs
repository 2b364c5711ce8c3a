using System.Linq;
using Xunit;

public class FriendTests : GameTest
{
	[Fact]
	public void TheSignedInPlayerSeesFriendsAcceptsAGiftInTheInboxAndSendsOneFromTheGiftingWindow()
	{
		FB.Friends.Add(new FBUser { Id = "2", Name = "Ann Lee", Installed = true });
		FB.Friends.Add(new FBUser { Id = "3", Name = "Bob Ray", Installed = true });
		FB.IncomingRequests.Add(new FBRequest { Id = "request1", From = FB.Friends[0], Data = "gift,gift_tea" });
		int gifts = myProfileManager.currentProfile.getVar("tab_gifts_recieved");
		Visit("episode_0/friends");
		Play("click 200 600\nframes 20\ntap UIManager/Camera/facebook_upsell/connectButton\nframes 30");
		Assert.Equal("Ann", myProfileManager.currentProfile.GetNeighbour("2").FirstName);
		Assert.Equal(NeighbourItem.ENeighbourType.NEIGHBOUR, myProfileManager.currentProfile.GetNeighbour("3").NeighbourType);

		Play("click 600 600\nframes 30");
		Gui_InboxItemTemplate message = GuiManager.current.getGui("inbox").GetComponentInChildren<Gui_InboxItemTemplate>();
		Assert.Equal(AppRequestType.GIFT, message.MyAppRequest.RequestType);
		Assert.StartsWith("Ann ", message.description.text);
		Play("tap UIManager/Camera/inbox/messageGrid/messageTemplate(Clone)/acceptButton\nframes 10\ntap UIManager/Camera/inbox/closeButton\nframes 30");
		Assert.Equal(gifts + 1, myProfileManager.currentProfile.getVar("tab_gifts_recieved"));
		Assert.Equal(ItemStatus.IN_HAND, myProfileManager.currentProfile.getItem("gift_tea").Status);
		Assert.Empty(FB.IncomingRequests);

		Play("click 1000 600\nframes 30\ntap UIManager/Camera/gifting_window/giftGrid/000_gift_tea/sendButton\nframes 30");
		FBRequest sent = FB.SentRequests.Last();
		Assert.Equal("gift,gift_tea", sent.Data);
		Assert.Equal(new[] { "2", "3" }, sent.To);
		Assert.False(myProfileManager.currentProfile.GetNeighbour("2").CanGiftToFriend);
		FB.Friends.Clear();
		myProfileManager.currentProfile.neighbours.Clear();
		FB.Logout();
		ParseWrapper.LogOut();
	}
}
