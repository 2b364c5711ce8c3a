/*
 * Sends game events to the DeltaDNA SDK and keeps running totals as vars and user properties on
 * the current profile. Each public event method builds a name-to-value dictionary and passes it to
 * record. Loot-based events start from reward, which flattens a loot result into coin and diamond
 * counts plus an items map. The static purchase fields are read by the purchase events and partly
 * reset by them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Analytics
{
	/// <summary>
	/// Members are sent as their ToString names, so renaming one changes the reported data.
	/// </summary>
	public enum EPurchaseLocation
	{
		UNKNOWN,
		BLUEPRINT,
		EXHIBITS,
		HINTMINISTORE,
		HOB,
		HOBPOWERUPS,
		HOBREPLAY,
		MEMORY,
		QUEST,
		SHOPENERGY,
		SHOPMATERIALS,
		SHOPPOWERUPS,
		SHOPUPGRADES
	}

	public enum EPurchaseType
	{
		BUYCOINS,
		BUYDIAMONDS,
		BUYEPISODE
	}

	/// <summary>
	/// Reset to UNKNOWN after a successful or abandoned purchase, so a stale location isn't
	/// attached to the next one.
	/// </summary>
	public static EPurchaseLocation PurchaseLocation = EPurchaseLocation.UNKNOWN;
	/// <summary>
	/// Never reset in this class, so the last value set stays in effect for later purchase events.
	/// </summary>
	public static EPurchaseType PurchaseType = EPurchaseType.BUYDIAMONDS;
	/// <summary>
	/// Cleared here on success and by GooglePlayStoreWrapper when a purchase fails.
	/// </summary>
	public static bool clickedPurchaseButton = false;
	public static string lastHintUsed = string.Empty;

	/// <summary>
	/// Coroutine that starts the SDK for Main.UserID, raises the per-user session count in
	/// PlayerPrefs, then yields once.
	/// </summary>
	public static IEnumerator StartSession()
	{
		DeltaDNA.Singleton<DeltaDNA.SDK>.Instance.StartSDK("DELTADNA_ENVIRONMENT_KEY", "DELTADNA_COLLECT_URL", "DELTADNA_ENGAGE_URL", Main.UserID);
		// GetTotalSessions still returns the old count here, so a first session stores 1 and a
		// third stores 3.
		PlayerPrefs.SetInt(Main.UserID + ".sessions", GetTotalSessions() + 1);
		yield return null;
	}

	public static int GetTotalSessions()
	{
		// The key is the user ID plus ".sessions"; a user with no stored key reads as 0.
		return PlayerPrefs.GetInt(Main.UserID + ".sessions", 0);
	}

	public static bool IsPaid()
	{
		// True once PurchaseSuccessful has incremented number_of_payments at least once.
		return myProfileManager.currentProfile.getVar("number_of_payments") > 0;
	}

	public static string GetCurrentMemory()
	{
		string scene = myProfileManager.currentProfile.lastScene;
		// Returns the part of lastScene before its first slash, e.g. "attic/room2" gives "attic".
		// A non-empty scene is expected to contain a slash.
		return string.IsNullOrEmpty(scene) ? string.Empty : scene.Substring(0, scene.IndexOf("/"));
	}

	/// <summary>
	/// Joins parts with colons, e.g. ("shop", "open") gives "shop:open".
	/// </summary>
	public static string BuildEventString(params string[] parts)
	{
		return string.Join(":", parts);
	}

	public static void AddDeltaGameStartedEvent()
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["userLevel"] = myProfileManager.currentProfile.TotalStars;
		eventParams["currentMemory"] = GetCurrentMemory();
		eventParams["sessions"] = GetTotalSessions();
		record("gameStarted", eventParams);
	}

	public static void AddDesignEvent(string eventID)
	{
		// Uses 0 as the value when none is given.
		AddDesignEvent(eventID, 0);
	}

	public static void AddDesignEvent(string eventID, int value)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["eventID"] = eventID;
		eventParams["value"] = value;
		record("designEvent", eventParams);
	}

	public static void funnelStepEvent(string step, int value)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["funnelStep"] = step;
		eventParams["value"] = value;
		record("funnelStep", eventParams);
	}

	public static void AddPurchaseItemEvent(string currency, string itemType, string itemName, int cost, string location)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["currency"] = currency;
		eventParams["itemType"] = itemType;
		eventParams["itemName"] = itemName;
		eventParams["cost"] = cost;
		eventParams["location"] = location;
		record("itemPurchased", eventParams);
	}

	public static void PurchaseSuccessful(EPurchaseType type, EPurchaseLocation location, Inventory.PremiumPurchase purchase)
	{
		// Price in cents, rounded, e.g. credits 4.99 and conversion 1 give 4.99 × 1 × 100 = 499.
		int cents = Mathf.RoundToInt(purchase.credits * purchase.conversion * 100f);
		myProfile profile = myProfileManager.currentProfile;
		// Checked before number_of_payments is incremented below, so the conversion properties are
		// written only for the first payment.
		if (!IsPaid())
		{
			profile.replaceUserProperty("conversion_memory", GetCurrentMemory());
			profile.replaceUserProperty("conversion_premium_item", purchase.id);
		}
		profile.incrementVar("number_of_payments", 1);
		profile.incrementVar("total_usd_in_cents", cents);
		// One counter per price point, e.g. a 499-cent purchase increments "tab_num_payments_499".
		profile.incrementVar("tab_num_payments_" + cents, 1);

		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["purchaseType"] = type.ToString();
		eventParams["purchaseLocation"] = location.ToString();
		eventParams["productID"] = purchase.id;
		eventParams["priceInCents"] = cents;
		eventParams["quantity"] = purchase.totalQuantity;
		record("transaction", eventParams);
		// Only the click flag and location are reset; PurchaseType keeps its value.
		clickedPurchaseButton = false;
		PurchaseLocation = EPurchaseLocation.UNKNOWN;
	}

	/// <summary>
	/// Records an abandoned purchase with the current type and location, then clears the location
	/// only.
	/// </summary>
	public static void PurchaseClose()
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["purchaseType"] = PurchaseType.ToString();
		eventParams["purchaseLocation"] = PurchaseLocation.ToString();
		record("purchaseAbandoned", eventParams);
		PurchaseLocation = EPurchaseLocation.UNKNOWN;
	}

	public static void shopOpenedEvent(string shopType, string shopID, string windowName)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["shopType"] = shopType;
		eventParams["shopID"] = shopID;
		eventParams["window"] = windowName;
		// Attaches whatever location was last set, so a shop opened after a reset reports UNKNOWN.
		eventParams["purchaseLocation"] = PurchaseLocation.ToString();
		record("shopOpened", eventParams);
	}

	public static void uiInteractionEvent(string name, string action, string type, string location)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["UIName"] = name;
		eventParams["UIAction"] = action;
		eventParams["UIType"] = type;
		eventParams["UILocation"] = location;
		record("uiInteraction", eventParams);
	}

	public static void EpisodeCompleteEvent(EpisodeData episode, Service_Loot.LootResult loot)
	{
		// Starts from the loot dictionary, so the mission fields sit beside coins, diamonds and
		// items.
		Dictionary<string, object> eventParams = reward(loot);
		eventParams["missionID"] = episode.ID;
		eventParams["cost"] = episode.Cost;
		record("missionCompleted", eventParams);
	}

	public static void HobCompleteEvent(Puzzle puzzle, Service_Loot.LootResult loot, string dropTable)
	{
		myProfile profile = myProfileManager.currentProfile;
		// This per-puzzle counter is keyed by puzzle.Name, while the event itself reports
		// puzzle.id.
		profile.incrementVar("hob_" + puzzle.Name + "_thisRank", 1);
		profile.incrementVar("total_hobs_completed", 1);
		profile.incrementVar("tab_hobs_played", 1);

		Dictionary<string, object> eventParams = reward(loot);
		eventParams["hobID"] = puzzle.id;
		eventParams["score"] = puzzle.InstanceScore;
		eventParams["rank"] = puzzle.Ranking;
		eventParams["dropTable"] = dropTable;
		record("hobCompleted", eventParams);
	}

	public static void HobRankUpEvent(Puzzle puzzle, Service_Loot.LootResult loot, int playsAtRank)
	{
		Dictionary<string, object> eventParams = reward(loot);
		eventParams["hobID"] = puzzle.id;
		eventParams["rank"] = puzzle.Ranking;
		eventParams["plays"] = playsAtRank;
		record("hobRankUp", eventParams);
	}

	public static void QuestStartEvent(QuestData quest)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["questID"] = quest.ID;
		record("questStarted", eventParams);
	}

	public static void QuestSkipEvent(string questID, string taskDescription, Service_Loot.LootResult cost)
	{
		// The skip cost goes through reward, so its coins, diamonds and items fields carry the
		// amount spent rather than gained.
		Dictionary<string, object> eventParams = reward(cost);
		eventParams["questID"] = questID;
		eventParams["task"] = taskDescription;
		record("questSkipped", eventParams);
	}

	public static void ItemCollectEvent(Service_Loot.LootResult loot, string source)
	{
		// Uses an empty collection ID.
		ItemCollectEvent(loot, source, string.Empty);
	}

	public static void ItemCollectEvent(Service_Loot.LootResult loot, string source, string collectionID)
	{
		Dictionary<string, object> eventParams = reward(loot);
		eventParams["source"] = source;
		eventParams["collectionID"] = collectionID;
		record("itemCollected", eventParams);
	}

	public static void ItemUsedEvent(InventoryItem item, string target)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["itemID"] = item.name;
		eventParams["itemType"] = item.AnalyticsType.ToString();
		eventParams["target"] = target;
		eventParams["currentMemory"] = GetCurrentMemory();
		record("itemUsed", eventParams);
	}

	public static void giftSentEvent(string receiverID, Service_Loot.LootResult gift, string giftType)
	{
		Dictionary<string, object> eventParams = reward(gift);
		eventParams["receiverID"] = receiverID;
		eventParams["giftType"] = giftType;
		record("giftSent", eventParams);
	}

	public static void giftReceivedEvent(string senderID, Service_Loot.LootResult gift, string giftType, bool fromFriend)
	{
		myProfileManager.currentProfile.incrementVar("total_gifts_received", 1);
		Dictionary<string, object> eventParams = reward(gift);
		eventParams["senderID"] = senderID;
		eventParams["giftType"] = giftType;
		eventParams["fromFriend"] = fromFriend;
		record("giftReceived", eventParams);
	}

	public static void inviteSentEvent(string[] receiverIDs, string requestID)
	{
		// Adds one per receiver, e.g. three IDs add 3; receivers are sent as a single
		// comma-separated string.
		myProfileManager.currentProfile.incrementVar("number_of_invites_sent", receiverIDs.Length);
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["receiverIDs"] = string.Join(",", receiverIDs);
		eventParams["requestID"] = requestID;
		record("inviteSent", eventParams);
	}

	public static void inviteReceivedEvent(string senderID, string requestID)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["senderID"] = senderID;
		eventParams["requestID"] = requestID;
		record("inviteReceived", eventParams);
	}

	public static void messageSentEvent(string[] receiverIDs, string messageType, string requestID)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["receiverIDs"] = string.Join(",", receiverIDs);
		eventParams["messageType"] = messageType;
		eventParams["requestID"] = requestID;
		record("messageSent", eventParams);
	}

	public static void messageReceivedEvent(string senderID, string messageType, string requestID)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		eventParams["senderID"] = senderID;
		eventParams["messageType"] = messageType;
		eventParams["requestID"] = requestID;
		record("messageReceived", eventParams);
	}

	/// <summary>
	/// Builds the shared reward block. Items are keyed by item name and currencies by their key in
	/// one map, using indexer assignment. A repeated key therefore overwrites the earlier value
	/// instead of throwing; a currency named like an item replaces that item's count. NCurrency is
	/// reported as coins and PCurrency as diamonds.
	/// </summary>
	private static Dictionary<string, object> reward(Service_Loot.LootResult loot)
	{
		Dictionary<string, object> eventParams = new Dictionary<string, object>();
		Dictionary<string, object> items = new Dictionary<string, object>();
		foreach (KeyValuePair<InventoryItem, int> kvp in loot.Items)
		{
			items[kvp.Key.name] = kvp.Value;
		}
		foreach (KeyValuePair<string, Service_Loot.LootResult.Currency> kvp in loot.Currencies)
		{
			items[kvp.Key] = kvp.Value.Amount;
		}
		eventParams["coins"] = loot.NCurrency;
		eventParams["diamonds"] = loot.PCurrency;
		eventParams["items"] = items;
		return eventParams;
	}

	/// <summary>
	/// Every event in this class reaches the SDK through this one call.
	/// </summary>
	private static void record(string eventName, Dictionary<string, object> eventParams)
	{
		DeltaDNA.Singleton<DeltaDNA.SDK>.Instance.RecordEvent(eventName, eventParams);
	}
}
