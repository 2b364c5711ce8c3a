/*
 * Turns an incoming request's comma-separated data into a request type and an optional item id,
 * and acts when that request's deletion completes. For a gift whose item the profile knows, it
 * credits the current profile's inventory by item kind, logs a received-gift analytics event and
 * bumps the tab_gifts_recieved counter. Any successful deletion then refreshes the message count
 * from the server; a failed one is only logged.
 */
using System;
using System.Linq;
using Parse;


public class AppRequest
{
    public string RequestID;
    public AppRequestType RequestType;
    public string itemId;
    public string senderID;
    
    // formats the data string into appropriate information.
    public AppRequest(string id, string data, string sender)
    {
        RequestID = id;

        // The first token is upper-cased and converted to the type, with INVITE passed as the
        // default. For example, "gift,42" gives GIFT with itemId "42", while data with no comma
        // leaves itemId null.
        string[] tokens = data.Split(',');
        RequestType = GCTools.stringTo<AppRequestType>(tokens[0].ToUpper(), AppRequestType.INVITE);
        if(tokens.Length > 1)
            itemId = tokens[1];

        senderID = sender;
    }

    /// <summary>
    /// Deletes the AppRequest from the sender, for the current user...for now it is only for gifting an item
    /// </summary>
    public void deleteAppRequestCallback(FBResult result) 
    {
        if (result.Error == null) 
        {
            if (RequestType == AppRequestType.GIFT) 
            { 
                InventoryItem item = myProfileManager.currentProfile.getItem(itemId);
                if (item != null)
                {
                    if (item.IsMaterial)
                    {
                        myProfileManager.currentProfile.inventory.AddMaterial(item);
                    }
                    else if (item.IsPowerUp)
                    {
                        myProfileManager.currentProfile.inventory.AddPowerup(item.ItemClass);
                    }
                    else
                    {
                        myProfileManager.currentProfile.inventory.itemGrabbed(itemId,false,false); // increments item by 1, doesn't sparkle
                    }
                    Analytics.AddDesignEvent(Analytics.BuildEventString("gifts", "received", itemId));
                    Service_Loot.LootResult lr = new Service_Loot.LootResult();
                    lr.Items.Add(item, 1);
                    myProfileManager.currentProfile.incrementVar("tab_gifts_recieved",1);
                    
                }
            }

            // Runs for every successful deletion, gift or not.
            Main.SetMessageCountFromServer(FaceBookWrapper.AppRequestCount);
            
        } else 
        {
            UnityEngine.Debug.LogError("Unable to delete AppRequest: " + result.Error);
        }
    }
}
