/*
 * Holds one player's saved state and converts it to and from a JSON dictionary. That state covers
 * scenes, currencies, stars, counters, inventory, puzzles, exhibits, quests, loot rolls and daily
 * session info. ChooseProfile picks between the local save file and the server copy.
 * LoadCurrentProfile fills the fields and subsystems from that dictionary and then records a
 * session. SaveProfile writes everything back into the same UserObject and, when saving is
 * enabled, to disk. Granting and spending go through incrementVar, so every currency change also
 * feeds the tracked totals in vars.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using MiniJSON;

public class myProfile
{
	/// <summary>
	/// Directory for the local save file; the trailing slash lets a file name be appended directly.
	/// </summary>
	public static string MobileFilePath = Application.persistentDataPath + "/";

	/// <summary>
	/// Unix epoch base: saves store times as whole seconds since it, so sub-second parts are
	/// dropped on a round trip.
	/// </summary>
	private static DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);

	/// <summary>
	/// The loaded dictionary, reused by SaveProfile, so keys that SaveProfile doesn't write survive
	/// a save.
	/// </summary>
	public Dictionary<string, object> UserObject = new Dictionary<string, object>();
	/// <summary>
	/// Stays true until a save is made, or until a loaded dictionary turns out to already have
	/// lastSave.
	/// </summary>
	public bool newProfile = true;
	public bool IsLoaded { get; private set; }
	public bool IsLoading { get; private set; }

	public Inventory inventory;
	public PuzzleSet puzzles;
	public Service_Objectives objectives;
	private SaveData saveData;

	public string scene = string.Empty;
	public string lastScene = string.Empty;
	public string lastExplorationScene = "hub/scene_hub";
	public string lastEpisode = string.Empty;

	public int age;
	public string country = string.Empty;
	public string gender = string.Empty;
	public string locale = string.Empty;
	/// <summary>
	/// Set from server time at construction; replaced by the saved creationDate when one is
	/// present.
	/// </summary>
	public DateTime createdOn = Main.ServerTimestamp;
	public Dictionary<string, NeighbourItem> neighbours = new Dictionary<string, NeighbourItem>();
	public List<NeighbourItem> allAppFriends = new List<NeighbourItem>();
	/// <summary>
	/// Per-day JSON strings keyed by calendar date; recordSession prunes days seven or more days
	/// back.
	/// </summary>
	public Dictionary<DateTime, string> dailyInfo = new Dictionary<DateTime, string>();

	public Inventory.PremiumPurchase currentPromo;
	public bool volumeMute;
	public float volumeMax = 1f;
	public float volumeEffects = 1f;
	public float volumeMusic = 1f;
	public bool TutorialMode;
	public bool HasCollectedThisSession;
	public bool DoubleCoinBoost;
	public string Default_portrait = string.Empty;

	public ulong NCurrency { get; private set; }
	public ulong PCurrency { get; private set; }
	public int Stars { get; private set; }
	public int TotalStars { get; private set; }
	public int RankStarOffset;

	/// <summary>
	/// Pre-rolled values from 1 to 100 inclusive; they are saved and restored with the profile, so
	/// the same sequence carries across loads.
	/// </summary>
	public List<int> LootRolls = new List<int>();
	private int m_lootCounter;
	/// <summary>
	/// Index into LootRolls that wraps: with 100 rolls, setting 100 stores 0 and setting 105 stores
	/// 5.
	/// </summary>
	public int LootCounter
	{
		get { return m_lootCounter; }
		set { m_lootCounter = value % LootRolls.Count; }
	}

	/// <summary>
	/// Named integer counters; names that are missing read as 0.
	/// </summary>
	private Dictionary<string, int> vars = new Dictionary<string, int>();
	private Dictionary<string, string> userProperties = new Dictionary<string, string>();

	/// <summary>
	/// Builds empty subsystems and this profile's own loot table; Random.Range with int bounds
	/// excludes the upper bound, so each roll falls in 1..100.
	/// </summary>
	public myProfile()
	{
		inventory = new Inventory();
		puzzles = new PuzzleSet();
		objectives = new Service_Objectives();
		objectives.initalize();
		saveData = new SaveData(this);
		for (int i = 0; i < 100; i++)
		{
			LootRolls.Add(UnityEngine.Random.Range(1, 101));
		}
	}

	/// <summary>
	/// Returns 0 for unknown names, because TryGetValue leaves the out value at its default.
	/// </summary>
	public int getVar(string name)
	{
		int value;
		vars.TryGetValue(name, out value);
		return value;
	}

	public void setVar(string name, int value)
	{
		vars[name] = value;
	}

	/// <summary>
	/// Missing names start from 0, e.g. calling incrementVar on an unset name with 3 stores 3.
	/// </summary>
	public void incrementVar(string name, int amount)
	{
		vars[name] = getVar(name) + amount;
	}

	public string getUserProperty(string name)
	{
		string value;
		if (userProperties.TryGetValue(name, out value))
		{
			return value;
		}
		return string.Empty;
	}

	/// <summary>
	/// Appends rather than replaces: setting "a" then "b" stores "a,b"; replaceUserProperty
	/// overwrites instead.
	/// </summary>
	public void setUserProperty(string name, string value)
	{
		string current = getUserProperty(name);
		userProperties[name] = string.IsNullOrEmpty(current) ? value : current + "," + value;
	}

	public void replaceUserProperty(string name, string value)
	{
		userProperties[name] = value;
	}

	public InventoryItem getItem(string name)
	{
		return inventory.getItemByName(name);
	}

	public void saveSceneStateToMemory(ref Scene currentScene)
	{
		saveData.saveScene(ref currentScene);
	}

	public void loadSceneStateFromMemory(ref Scene currentScene)
	{
		saveData.loadScene(ref currentScene);
	}

	/// <summary>
	/// Returns the winner of the local file and the server copy, or an empty dictionary when
	/// neither exists. The server copy is only read when ParseWrapper.User is set.
	/// LoadCurrentProfile then treats an empty dictionary as a new profile, since it has no
	/// lastSave.
	/// </summary>
	public Dictionary<string, object> ChooseProfile()
	{
		Dictionary<string, object> server = ParseWrapper.User != null ? ParseWrapper.GetUserDict() : null;
		Dictionary<string, object> chosen = CheckValidProfile(GetMobileProfile(), server, Main.UserID);
		if (chosen == null)
		{
			chosen = new Dictionary<string, object>();
		}
		return chosen;
	}

	/// <summary>
	/// Server data without lastSave never wins. Local data loses when it is absent or its userid
	/// names a different user. Otherwise the later lastSave wins and ties go to local, e.g. server
	/// 1000 against local 900 picks server.
	/// </summary>
	public Dictionary<string, object> CheckValidProfile(Dictionary<string, object> local, Dictionary<string, object> server, string userID)
	{
		if (server == null || !server.ContainsKey("lastSave"))
		{
			return local;
		}
		if (local == null || (local.ContainsKey("userid") && local["userid"].ToString() != userID))
		{
			return server;
		}
		return getLong(server, "lastSave") > getLong(local, "lastSave") ? server : local;
	}

	/// <summary>
	/// Returns null when the loaded text is null or empty, or when the JSON top level is not an
	/// object.
	/// </summary>
	public Dictionary<string, object> GetMobileProfile()
	{
		string text = GCTools.loadFile(MobileFilePath + "Pendulum.sav");
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}
		return Json.Deserialize(text) as Dictionary<string, object>;
	}

	public void DeleteSaveFile()
	{
		File.Delete(MobileFilePath + "Pendulum.sav");
	}

	/// <summary>
	/// Merges into the existing state rather than clearing it: vars, userProperties and dailyInfo
	/// keep entries the data lacks, and items absent from the data keep their current status. It is
	/// therefore meant for a freshly built profile, and IsLoading stays true for the whole fill.
	/// </summary>
	public void LoadCurrentProfile(Dictionary<string, object> data)
	{
		IsLoading = true;
		UserObject = data;
		// SaveProfile always writes lastSave, so its absence marks a new profile.
		newProfile = !data.ContainsKey("lastSave");
		if (data.ContainsKey("creationDate") && data["creationDate"] != null)
		{
			// Accepts either a DateTime or the round-trip string that SaveProfile writes with the
			// "o" format.
			createdOn = data["creationDate"] is DateTime ? (DateTime)data["creationDate"] : DateTime.Parse(data["creationDate"].ToString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		}
		scene = getString(data, "scene");
		lastScene = getString(data, "lastScene");
		// Only overwritten when present, so saves without the key keep the hub default.
		if (data.ContainsKey("lastExplorationScene"))
		{
			lastExplorationScene = getString(data, "lastExplorationScene");
		}
		lastEpisode = getString(data, "lastEpisode");
		Default_portrait = getString(data, "defaultPortrait");
		// Stored as 1 or 0; missing numeric keys read as 0 through getLong.
		TutorialMode = getLong(data, "tutorialMode") == 1;
		NCurrency = (ulong)getLong(data, "ncurrency");
		PCurrency = (ulong)getLong(data, "pcurrency");
		Stars = (int)getLong(data, "stars");
		TotalStars = (int)getLong(data, "totalStars");
		RankStarOffset = (int)getLong(data, "rankStarOffset");

		// Merged on top of existing entries; keys that are not in the save are left as they are.
		foreach (KeyValuePair<string, object> kvp in getDict(data, "vars"))
		{
			vars[kvp.Key] = Convert.ToInt32(kvp.Value);
		}
		foreach (KeyValuePair<string, object> kvp in getDict(data, "userProperties"))
		{
			userProperties[kvp.Key] = kvp.Value.ToString();
		}

		Dictionary<string, object> itemData = getDict(data, "items");
		Dictionary<string, object> quantities = getDict(data, "itemQuantities");
		// Walks the inventory rather than the saved keys, so saved names with no matching item are
		// ignored. Status and quantity live in separate maps. A cache's count is read from the
		// status map under its name plus _count.
		foreach (InventoryItem item in inventory.items)
		{
			if (itemData.ContainsKey(item.name))
			{
				item.InitializeStatus((ItemStatus)Convert.ToInt32(itemData[item.name]));
			}
			if (quantities.ContainsKey(item.name))
			{
				item.Quantity = Convert.ToInt32(quantities[item.name]);
			}
			if (item is InventoryCache && itemData.ContainsKey(item.name + "_count"))
			{
				((InventoryCache)item).count = Convert.ToInt32(itemData[item.name + "_count"]);
			}
		}

		// The ref parameters take Dictionary<string,int>, so the parsed number objects are
		// converted first.
		Dictionary<string, int> objectiveData = toIntDict(getDict(data, "objectives"));
		objectives.addData(ref objectiveData);
		Dictionary<string, int> puzzleData = toIntDict(getDict(data, "puzzles"));
		puzzles.applyRawData(ref puzzleData);
		// Each value is a list of ranking, score and cumulative score, in the order SaveProfile
		// writes them.
		foreach (KeyValuePair<string, object> kvp in getDict(data, "puzzleScores"))
		{
			Puzzle p = puzzles.getByName(kvp.Key);
			List<object> score = kvp.Value as List<object>;
			p.SetRanking((short)Convert.ToInt32(score[0]));
			p.InitializeScore(Convert.ToInt64(score[1]));
			p.InitializeCumulativeScore(Convert.ToInt64(score[2]));
		}

		// Each value is the level, then the last collection time in whole seconds since epoch.
		foreach (KeyValuePair<string, object> kvp in getDict(data, "exhibits"))
		{
			Collection c = Collection.GetCollection(kvp.Key);
			List<object> exhibit = kvp.Value as List<object>;
			c.Level = (ushort)Convert.ToInt32(exhibit[0]);
			c.lastCollectionTime = epoch.AddSeconds(Convert.ToInt64(exhibit[1]));
		}
		if (data.ContainsKey("completedQuests"))
		{
			QuestManager.InitializeCompleteFromServer(data["completedQuests"] as List<object>);
		}
		// The counter is restored only together with its rolls, and only after the list is
		// refilled, because the setter wraps by the list's new length.
		if (data.ContainsKey("lootRolls"))
		{
			LootRolls.Clear();
			foreach (object roll in data["lootRolls"] as List<object>)
			{
				LootRolls.Add(Convert.ToInt32(roll));
			}
			LootCounter = (int)getLong(data, "lootCounter");
		}
		foreach (KeyValuePair<string, object> kvp in getDict(data, "dailyInfo"))
		{
			// Keys use the same invariant yyyy-MM-dd format that SaveProfile writes.
			dailyInfo[DateTime.ParseExact(kvp.Key, "yyyy-MM-dd", CultureInfo.InvariantCulture)] = kvp.Value.ToString();
		}
		// The widget entry is a JSON string nested inside the JSON, so it is deserialized a second
		// time.
		if (data.ContainsKey("widget") && data["widget"] != null)
		{
			saveData.ApplyStateData(Json.Deserialize(data["widget"].ToString()) as Dictionary<string, object>);
		}

		// Runs after vars and dailyInfo are loaded, so the session counts build on the saved
		// values; IsLoaded is set only after all of this.
		recordSession();
		IsLoading = false;
		IsLoaded = true;
	}

	/// <summary>
	/// Counts a session: increments tab_sessions, drops days on or before seven days ago, adds to
	/// totalDaysPlayed on a day's first session, and bumps that day's sessions. With today as day
	/// 10, entries for day 3 and earlier are removed and day 4 stays.
	/// </summary>
	private void recordSession()
	{
		incrementVar("tab_sessions", 1);
		DateTime today = Main.ServerTimestamp.Date;
		// Iterates over a copy of the keys, because removing from a Dictionary while enumerating
		// it throws.
		foreach (DateTime day in new List<DateTime>(dailyInfo.Keys))
		{
			if (day <= today.AddDays(-7))
			{
				dailyInfo.Remove(day);
			}
		}
		Dictionary<string, object> dayInfo = new Dictionary<string, object>();
		if (dailyInfo.ContainsKey(today))
		{
			dayInfo = Json.Deserialize(dailyInfo[today]) as Dictionary<string, object>;
		}
		else
		{
			incrementVar("totalDaysPlayed", 1);
		}
		// A new day starts from 0, so its first session stores 1.
		dayInfo["sessions"] = getLong(dayInfo, "sessions") + 1;
		dailyInfo[today] = Json.Serialize(dayInfo);
	}

	/// <summary>
	/// Rebuilds each section from live state into UserObject and stamps userid and lastSave from
	/// server time. It writes the JSON file only when Main.SavingEnabled, but UserObject and
	/// newProfile change either way.
	/// </summary>
	public void SaveProfile()
	{
		Dictionary<string, int> itemData = new Dictionary<string, int>();
		Dictionary<string, object> quantities = new Dictionary<string, object>();
		foreach (InventoryItem item in inventory.items)
		{
			item.getRawData(ref itemData);
			quantities[item.name] = item.Quantity;
		}
		Dictionary<string, int> objectiveData = new Dictionary<string, int>();
		objectives.getData(ref objectiveData);
		Dictionary<string, int> puzzleData = new Dictionary<string, int>();
		puzzles.getRawData(ref puzzleData);
		Dictionary<string, object> puzzleScores = new Dictionary<string, object>();
		foreach (Puzzle p in puzzles.puzzles)
		{
			puzzleScores[p.id] = new List<object> { p.Ranking, p.Score, p.CumulativeScore };
		}
		Dictionary<string, object> exhibits = new Dictionary<string, object>();
		foreach (Collection c in Collection.collections)
		{
			exhibits[c.ID] = new List<object> { c.Level, (long)(c.lastCollectionTime - epoch).TotalSeconds };
		}
		List<object> completedQuests = new List<object>();
		foreach (QuestData qd in QuestManager.GetCompletedQuests())
		{
			completedQuests.Add(qd.ID);
		}
		Dictionary<string, object> days = new Dictionary<string, object>();
		foreach (KeyValuePair<DateTime, string> kvp in dailyInfo)
		{
			days[kvp.Key.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)] = kvp.Value;
		}

		UserObject["userid"] = Main.UserID;
		UserObject["lastSave"] = (long)(Main.ServerTimestamp - epoch).TotalSeconds;
		UserObject["creationDate"] = createdOn.ToString("o", CultureInfo.InvariantCulture);
		UserObject["scene"] = scene;
		UserObject["lastScene"] = lastScene;
		UserObject["lastExplorationScene"] = lastExplorationScene;
		UserObject["lastEpisode"] = lastEpisode;
		UserObject["defaultPortrait"] = Default_portrait;
		UserObject["tutorialMode"] = TutorialMode ? 1 : 0;
		UserObject["ncurrency"] = NCurrency;
		UserObject["pcurrency"] = PCurrency;
		UserObject["stars"] = Stars;
		UserObject["totalStars"] = TotalStars;
		UserObject["rankStarOffset"] = RankStarOffset;
		// Copies are stored so that later changes to vars or userProperties don't alter the
		// dictionary before it is written.
		UserObject["vars"] = new Dictionary<string, int>(vars);
		UserObject["userProperties"] = new Dictionary<string, string>(userProperties);
		UserObject["items"] = itemData;
		UserObject["itemQuantities"] = quantities;
		UserObject["objectives"] = objectiveData;
		UserObject["puzzles"] = puzzleData;
		UserObject["puzzleScores"] = puzzleScores;
		UserObject["exhibits"] = exhibits;
		UserObject["completedQuests"] = completedQuests;
		UserObject["lootRolls"] = new List<int>(LootRolls);
		UserObject["lootCounter"] = LootCounter;
		UserObject["dailyInfo"] = days;
		// Stored as a JSON string, matching the second deserialize in LoadCurrentProfile.
		UserObject["widget"] = Json.Serialize(saveData.GetStateData());
		newProfile = false;

		if (Main.SavingEnabled)
		{
			GCTools.saveFile(MobileFilePath + "Pendulum.sav", Json.Serialize(UserObject));
		}
	}

	public bool HasNCurrency(ulong amount)
	{
		return NCurrency >= amount;
	}

	public bool HasPCurrency(ulong amount)
	{
		return PCurrency >= amount;
	}

	public void GrantNCurrency(ulong amount)
	{
		GrantNCurrency(amount, false);
	}

	/// <summary>
	/// The one-argument overload records the grant as earned coins.
	/// </summary>
	public void GrantNCurrency(ulong amount, bool purchased)
	{
		NCurrency += amount;
		incrementVar(purchased ? "tab_coins_purchased" : "tab_coins_earned", (int)amount);
	}

	public void GrantNCurrencyForHOB(ulong amount)
	{
		NCurrency += amount;
		incrementVar("tab_coins_purchased_diamonds", (int)amount);
	}

	/// <summary>
	/// Unlike coins, the one-argument overload records diamonds as purchased.
	/// </summary>
	public void GrantPCurrency(ulong amount)
	{
		GrantPCurrency(amount, true);
	}

	public void GrantPCurrency(ulong amount, bool purchased)
	{
		PCurrency += amount;
		incrementVar(purchased ? "tab_diamonds_purchased" : "tab_diamonds_earned", (int)amount);
	}

	/// <summary>
	/// Returns false and leaves the balance and counters untouched when funds are short; an amount
	/// equal to the balance succeeds.
	/// </summary>
	public bool SpendNCurrency(ulong amount)
	{
		if (NCurrency < amount)
		{
			return false;
		}
		NCurrency -= amount;
		incrementVar("tab_coins_spent", (int)amount);
		return true;
	}

	public bool SpendPCurrency(ulong amount)
	{
		if (PCurrency < amount)
		{
			return false;
		}
		PCurrency -= amount;
		incrementVar("tab_diamonds_spent", (int)amount);
		return true;
	}

	/// <summary>
	/// TotalStars only grows here; spendRankStars lowers Stars alone, so TotalStars keeps the
	/// lifetime sum.
	/// </summary>
	public void addRankStars(int amount)
	{
		Stars += amount;
		TotalStars += amount;
	}

	public bool spendRankStars(int amount)
	{
		if (Stars < amount)
		{
			return false;
		}
		Stars -= amount;
		return true;
	}

	public bool canUsePowerUp(string itemName)
	{
		return getItem(itemName).CanUsePowerup();
	}

	public bool attemptPowerUpUse(string itemName)
	{
		return getItem(itemName).UsePowerup();
	}

	public void AddPowerup(Powerup powerup)
	{
		inventory.AddPowerup(powerup);
	}

	public void AddMaterial(InventoryItem item)
	{
		inventory.AddMaterial(item);
	}

	public short getPuzzleRanking(string puzzleID)
	{
		return puzzles.getRanking(puzzleID);
	}

	public Puzzle.Status getPuzzleStatus(string puzzleID)
	{
		return puzzles.getStatus(puzzleID);
	}

	public int GetHighScore(string puzzleID)
	{
		return NeighbourItem.Self.GetRhogScore(puzzleID, NeighbourItem.ScoreType.ALLTIME);
	}

	/// <summary>
	/// Self is always first, whatever its score; other neighbours join only with a positive score
	/// for this puzzle and score type.
	/// </summary>
	public List<NeighbourItem> GetLeaderboardScores(string puzzleID, NeighbourItem.ScoreType scoreType)
	{
		List<NeighbourItem> leaderboard = new List<NeighbourItem>();
		leaderboard.Add(NeighbourItem.Self);
		foreach (NeighbourItem neighbour in neighbours.Values)
		{
			if (neighbour != NeighbourItem.Self && neighbour.GetRhogScore(puzzleID, scoreType) > 0)
			{
				leaderboard.Add(neighbour);
			}
		}
		return leaderboard;
	}

	/// <summary>
	/// Returns null for unknown IDs.
	/// </summary>
	public NeighbourItem GetNeighbour(string id)
	{
		if (id == NeighbourItem.Self.ID)
		{
			return NeighbourItem.Self;
		}
		NeighbourItem neighbour;
		neighbours.TryGetValue(id, out neighbour);
		return neighbour;
	}

	public List<string> GetExcludedNeighboursForGift()
	{
		List<string> excluded = new List<string>();
		foreach (NeighbourItem neighbour in neighbours.Values)
		{
			if (!neighbour.CanGiftToFriend)
			{
				excluded.Add(neighbour.ID);
			}
		}
		return excluded;
	}

	/// <summary>
	/// Builds a view of the collection's current level requirements, mapping item names to
	/// inventory items; returns null for an unknown ID.
	/// </summary>
	public ItemCollection GetCollection(string collectionID)
	{
		Collection c = Collection.GetCollection(collectionID);
		if (c == null)
		{
			return null;
		}
		Collection.CollectionLevel requirements = c.GetCurrentRequirements();
		ItemCollection collection = new ItemCollection();
		collection.collectionName = c.ID;
		foreach (KeyValuePair<string, int> kvp in requirements.requiredItems)
		{
			collection.requiredItems.Add(getItem(kvp.Key), kvp.Value);
		}
		collection.CollectionLevel = c.Level;
		collection.textureID = requirements.textureID;
		collection.BuildDrop = requirements.build_drop_list;
		collection.TotalLevels = (ushort)c.collectionLevels.Count;
		collection.EpisodeName = c.episodeName;
		collection.StartingScene = c.starting_scene;
		collection.UnlockVar = c.unlockVar;
		collection.PanSide = c.PanSide;
		return collection;
	}

	public List<ItemCollection> GetCollections()
	{
		List<ItemCollection> collections = new List<ItemCollection>();
		foreach (Collection c in Collection.collections)
		{
			collections.Add(GetCollection(c.ID));
		}
		return collections;
	}

	public bool IsCollectionPurchaseable(string collectionID)
	{
		Collection c = Collection.GetCollection(collectionID);
		// A collection is purchaseable when it is not locked and either names no unlock variable
		// or that variable is positive.
		return !c.isLocked && (string.IsNullOrEmpty(c.unlockVar) || getVar(c.unlockVar) > 0);
	}

	public bool IsCollectionCompletable(string collectionID)
	{
		return GetCollection(collectionID).IsCollectionCompletable();
	}

	/// <summary>
	/// Sums shortfall times premium price: needing 5 with 2 held at price 3 costs 9, while holding
	/// 7 costs 0 for that item.
	/// </summary>
	public int GetCollectionCompleteCost(string collectionID)
	{
		int cost = 0;
		foreach (KeyValuePair<InventoryItem, int> kvp in GetCollection(collectionID).requiredItems)
		{
			cost += Math.Max(0, kvp.Value - kvp.Key.Quantity) * kvp.Key.GetPremiumCost();
		}
		return cost;
	}

	/// <summary>
	/// Charges that cost in premium currency and returns false, without charging, if the balance is
	/// short; it does not itself complete the collection.
	/// </summary>
	public bool BuyOutCollection(string collectionID, Gui sender)
	{
		return SpendPCurrency((ulong)GetCollectionCompleteCost(collectionID));
	}

	/// <summary>
	/// Consumes the current level's items, clamped at 0, then raises the level and stamps the time.
	/// It then completes linked quests, rolls the build drop list if there is one, counts the
	/// upgrade and saves. Requirements are fetched before Level++, so the items consumed are those
	/// of the level just finished.
	/// </summary>
	public void CompleteCollection(string collectionID, bool boughtOut)
	{
		Collection c = Collection.GetCollection(collectionID);
		Collection.CollectionLevel requirements = c.GetCurrentRequirements();
		foreach (KeyValuePair<string, int> kvp in requirements.requiredItems)
		{
			InventoryItem item = getItem(kvp.Key);
			item.Quantity = Math.Max(0, item.Quantity - kvp.Value);
			Main.SetItem(item);
		}
		c.Level++;
		c.lastCollectionTime = Main.ServerTimestamp;
		Service.get<Service_Quests>().CompleteQuests(QuestManager.GetCollectionCompleteQuests(collectionID));
		if (!string.IsNullOrEmpty(requirements.build_drop_list))
		{
			Service.get<Service_Loot>().Loot(requirements.build_drop_list);
		}
		incrementVar("tab_exhibit_" + c.ID + "_upgrades", 1);
		SaveProfile();
	}

	/// <summary>
	/// Episodes tied to no exhibit are always playable; otherwise the exhibit's level must be above
	/// 0.
	/// </summary>
	public bool CanPlayEpisode(string episodeID)
	{
		string exhibitID = EpisodeManager.GetEpisodeData(episodeID).ExhibitID;
		return string.IsNullOrEmpty(exhibitID) || Collection.GetCollection(exhibitID).Level > 0;
	}

	/// <summary>
	/// Marks the episode done in vars. It also clears lastScene and lastEpisode when they point
	/// into this episode, e.g. lastScene "ep1/scene_a" for episode ep1.
	/// </summary>
	public void CompleteEpisode(string episodeID, bool save)
	{
		setVar("_" + episodeID + "_complete", 1);
		((Gui_EndOfEpisodes)GuiManager.current.getGui("end_of_episodes")).SetMemory(episodeID);
		if (lastScene.StartsWith(episodeID + "/"))
		{
			lastScene = string.Empty;
		}
		if (lastEpisode == episodeID)
		{
			lastEpisode = string.Empty;
		}
		if (save)
		{
			SaveProfile();
		}
	}

	/// <summary>
	/// Returns a new empty dictionary when the key is missing or holds another type, so callers can
	/// loop without null checks.
	/// </summary>
	private static Dictionary<string, object> getDict(Dictionary<string, object> data, string key)
	{
		if (data.ContainsKey(key) && data[key] is Dictionary<string, object>)
		{
			return (Dictionary<string, object>)data[key];
		}
		return new Dictionary<string, object>();
	}

	private static Dictionary<string, int> toIntDict(Dictionary<string, object> data)
	{
		Dictionary<string, int> result = new Dictionary<string, int>();
		foreach (KeyValuePair<string, object> kvp in data)
		{
			result[kvp.Key] = Convert.ToInt32(kvp.Value);
		}
		return result;
	}

	private static string getString(Dictionary<string, object> data, string key)
	{
		return data.ContainsKey(key) && data[key] != null ? data[key].ToString() : string.Empty;
	}

	/// <summary>
	/// Missing or null keys read as 0; Convert accepts whichever numeric type the JSON parser
	/// produced.
	/// </summary>
	private static long getLong(Dictionary<string, object> data, string key)
	{
		return data.ContainsKey(key) && data[key] != null ? Convert.ToInt64(data[key]) : 0;
	}
}
