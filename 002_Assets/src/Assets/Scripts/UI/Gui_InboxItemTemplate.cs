/*
 * Renders one inbox entry and handles its accept and cancel buttons. The entry is either a
 * Facebook app request of type ASK or GIFT, or a default invite entry when no request is attached.
 * SetLabels fills the text and icon from the request, the sender neighbour and the item, and
 * reruns on localization changes. Accepting an ASK sends the item to the sender. Accepting a GIFT
 * first logs it and turns the entry into a return offer, and a second accept sends the gift back.
 * When signed out, both buttons start a sign-in and retry themselves through the login callback.
 */
using System;
using SimpleJSON;
using UnityEngine;

public class Gui_InboxItemTemplate : MonoBehaviour
{
    public UILabel description;
    public UILabel buttonLabel;
    public UITexture portraitImage;
    public UISprite iconImage;
    /// <summary>
    /// Null marks the default invite entry; IsDefaultInvite reads this.
    /// </summary>
    private AppRequest m_appRequest = null;
    public AppRequest MyAppRequest
    {
        get
        {
            return m_appRequest;
        }
    }

    public bool IsDefaultInvite
    {
        get
        {
            return (m_appRequest == null);
        }
    }
	
	/// <summary>
	/// Set by MakeGiftIntoReturn; it switches the next accept of a GIFT from receiving the gift to
	/// returning it.
	/// </summary>
	public bool IsReturn = false;

    private Gui_InboxWindow parentWindow;

    public void Initialize(AppRequest request, Gui_InboxWindow inbox)
    {
        parentWindow = inbox;

        // A null request yields the default invite entry.
        if (request != null)
        {
            m_appRequest = request;
        }
        else
        {
            m_appRequest = null;
        }
        SetLabels();
    }
    void OnLocalize(Localization loc)
    {
        SetLabels();
    }
    private void SetLabels()
    {
        if (m_appRequest != null)
        {
            NGUITools.SetActive(gameObject, true);

            // get gift requestor info
            NeighbourItem sender = myProfileManager.currentProfile.GetNeighbour(m_appRequest.senderID);

            // get item info
            InventoryItem item = myProfileManager.currentProfile.getItem(m_appRequest.itemId);

            // Fallback name used when the sender is not among the profile's neighbours.
            string sender_name = "Someone";
            if (sender != null)
            {
                sender_name = sender.FirstName;
            }

            string desc = String.Empty;
            // Only ASK and GIFT are handled, and both use the item from getItem for the icon
            // sprite. Any other type leaves the description empty and the icon and button as they
            // were.
            switch (m_appRequest.RequestType)
            {
                case AppRequestType.ASK:
					desc = sender_name + " " + Localization.Localize("ui_inbox_ask") + " " + Localization.Localize(m_appRequest.itemId) + ".";
                    NGUITools.SetActive(portraitImage.gameObject, false);
                    NGUITools.SetActive(iconImage.gameObject,true);
                    // Fixed 60 by 60 target scale for the item icon, instead of the widget's
                    // current scale.
                    Vector3 masterOriginalScale = new Vector3(60, 60, 1);
                    iconImage.spriteName = (item.SpriteName);
                    GCTools.ScaleSprite(iconImage, masterOriginalScale, true);
                    buttonLabel.text = Localization.Localize("ui_inbox_send") + " " + Localization.Localize(m_appRequest.itemId);
                    break;
                case AppRequestType.GIFT:
					desc = sender_name + " " + Localization.Localize("ui_inbox_gift") + " " + Localization.Localize(m_appRequest.itemId) + "!";
                    NGUITools.SetActive(portraitImage.gameObject, false);
                    NGUITools.SetActive(iconImage.gameObject,true);
                    Vector3 masterOriginalScale2 = new Vector3(60, 60, 1);
                    iconImage.spriteName = (item.SpriteName);
                    GCTools.ScaleSprite(iconImage, masterOriginalScale2, true);
					buttonLabel.text = Localization.Localize("ui_inbox_accept");
                    break;
            }
            description.text = desc;
        }
        else//default message
        {
            // Without a request, the entry shows a silhouette icon and the invite text and button
            // label.
            NGUITools.SetActive(portraitImage.gameObject, false);
            NGUITools.SetActive(iconImage.gameObject,true);
            Vector3 masterOriginalScale = new Vector3(60, 60, 1);
            iconImage.spriteName = ("friend_silhouette");
            GCTools.ScaleSprite(iconImage, masterOriginalScale, true);
			description.text = Localization.Localize("ui_inbox_invite");
            buttonLabel.text = Localization.Localize("ui_inbox_invitebutton");
        }
    }
    /// <summary>
    /// Called after a gift is accepted. If the sender is still a known neighbour who can be gifted,
    /// the entry stays and offers to return the item, with "%item" in the localized text replaced
    /// by the item's localized name. Otherwise the entry is removed through the parent window.
    /// </summary>
    public void MakeGiftIntoReturn()
    {
        if (MyAppRequest != null)
        {
            NeighbourItem sender = myProfileManager.currentProfile.GetNeighbour(MyAppRequest.senderID);

            if (sender != null && sender.CanGiftToFriend)
            {
                IsReturn = true;
                buttonLabel.text = Localization.Localize("ui_inbox_returnbutton");
                // The return label is drawn at a fixed 25 by 25 scale.
                buttonLabel.transform.localScale = new Vector3(25,25,1);
                description.text = Localization.Localize("ui_inbox_return").Replace("%item",Localization.Localize(m_appRequest.itemId));
            }
            else
            {
                parentWindow.DestroyMessage(this);
            }
        }
    }
    /// <summary>
    /// Accept flow. A signed-out user is sent to sign-in first. With no request, the button invites
    /// friends. An ASK deletes the request and sends the asked item to the sender. A GIFT takes two
    /// presses, tracked by IsReturn.
    /// </summary>
    public void acceptPressed()
    {
        if (FB.IsLoggedIn)
        {
            if (MyAppRequest != null)
            {
                // The request is deleted on every signed-in accept, including both presses of a
                // GIFT entry.
                FaceBookWrapper.DeleteAppRequest(MyAppRequest.RequestID);
                if (MyAppRequest.RequestType == AppRequestType.ASK)
                {
                    FaceBookWrapper.SendGift(MyAppRequest.itemId, new string[] { MyAppRequest.senderID }, null);
                    parentWindow.DestroyMessage(this);
                    Analytics.messageReceivedEvent(MyAppRequest.senderID, "ask"+MyAppRequest.itemId, MyAppRequest.RequestID);
                }
                else if (MyAppRequest.RequestType == AppRequestType.GIFT)
                {
                    
                    // Second press: the gift is sent back only if the sender may still receive
                    // one, but the entry is removed either way.
                    if (IsReturn)
                    {
                        NeighbourItem sender = myProfileManager.currentProfile.GetNeighbour(MyAppRequest.senderID);
                        //only give the gift back if still allowed to
                        if (sender != null && sender.CanGiftToFriend)
                        {
                            FaceBookWrapper.SendGift(MyAppRequest.itemId, new string[] { MyAppRequest.senderID }, null);
                        }
                        parentWindow.DestroyMessage(this);
                    }
                    else
                    {
                        // First press: receipt is logged with a loot result wrapping the item, and
                        // the entry is kept as a return offer instead of being removed.
                        Analytics.giftReceivedEvent(MyAppRequest.senderID, new Service_Loot.LootResult(0,0,myProfileManager.currentProfile.getItem(MyAppRequest.itemId)), "gift", true);
                        MakeGiftIntoReturn();
                    }
                }
            }
            else
            {
                FaceBookWrapper.InviteFriends("inbox");
            }
        }
        else
        {
            // The handler is subscribed before SignIn so that the retry runs when login completes.
            FaceBookWrapper.onLoginComplete += new FaceBookWrapper.LoginCompleteEvent(signInCompleteFromAccept);
            FaceBookWrapper.SignIn();
        }
    }

    /// <summary>
    /// On a successful login, refreshes the window's messages and repeats the accept; a failed
    /// login does nothing.
    /// </summary>
    private void signInCompleteFromAccept(bool result)
    {
        if (result)
        {
            parentWindow.checkForMessages();
            acceptPressed();
        }
    }

    /// <summary>
    /// For a real request while signed in, logs a declined gift or an ask, marks the request as
    /// INVITE, deletes it and removes the entry. When signed out, it signs in and retries. The
    /// default invite entry is simply removed.
    /// </summary>
    public void cancelPressed()
    {
        if (MyAppRequest != null)
        {
            if (FB.IsLoggedIn)
            {
                // Add analytics entry for not accepting a gift
                if(MyAppRequest.RequestType == AppRequestType.GIFT){
                    Analytics.giftReceivedEvent(MyAppRequest.senderID, new Service_Loot.LootResult(0,0,myProfileManager.currentProfile.getItem(MyAppRequest.itemId)), "freegift", false);
                }
                if (MyAppRequest.RequestType == AppRequestType.ASK)
                {
                    Analytics.messageReceivedEvent(MyAppRequest.senderID, "ask"+MyAppRequest.itemId, MyAppRequest.RequestID);
                }

                // RequestType is overwritten before deletion, so later reads of this request
                // object no longer see ASK or GIFT.
                MyAppRequest.RequestType = AppRequestType.INVITE;
                FaceBookWrapper.DeleteAppRequest(MyAppRequest.RequestID);
                parentWindow.DestroyMessage(this);
            }
            else
            {
                FaceBookWrapper.onLoginComplete += new FaceBookWrapper.LoginCompleteEvent(signInCompleteFromCancel);
                FaceBookWrapper.SignIn();
            }
        }
        else
        {
            parentWindow.DestroyMessage(this);
        }
    }

    /// <summary>
    /// Retries cancel only after a successful sign-in.
    /// </summary>
    private void signInCompleteFromCancel(bool result)
    {
        if (result)
        {
            cancelPressed();
        }
    }
}
