/*
 * Models exhibits that fill with currency over time and are emptied by the player.
 * InitializeCollections reads each exhibit node of the exhibits XML into the shared static list,
 * filling per-level settings from CSV lists. Level and lastCollectionTime drive the run-time
 * state. Setting lastCollectionTime derives nextCollectionTime from the current level's timer, and
 * getCurrentCoinValue accrues linearly between the two times. Collect pays out, restarts the timer
 * and re-arms the single "exhibits" notification for the soonest collection across all exhibits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Collection {
	
	public class CollectionLevel
	{
		public int earning_cap;
		public int exhibit_points;
		public int timer;
		public Dictionary<string, int> requiredItems = new Dictionary<string, int>();
		public string build_drop_list = String.Empty;
		public string textureID = String.Empty;
	}

	/// <summary>
	/// Filled by InitializeCollections; Reset clears it first so reloading does not duplicate
	/// entries.
	/// </summary>
	public static List<Collection> collections = new List<Collection>();
	private string m_id;
	public string ID
	{
		get{ return m_id; }
	}
	private ushort m_level = 0;
	public ushort Level
	{
		get{ return m_level; }
		// Clamped to MAX_EXHIBIT_LEVEL. Changing the level does not recompute nextCollectionTime,
		// so set Level before lastCollectionTime.
		set{ 
			this.m_level = value;
			if(this.m_level > Constants.MAX_EXHIBIT_LEVEL){
				this.m_level = (ushort)Constants.MAX_EXHIBIT_LEVEL;
			}
		}
	}

	public bool IsMaxLevel
	{
		get{ return this.m_level >= Constants.MAX_EXHIBIT_LEVEL; }
	}

	public bool isLocked = false;

	public string unlockVar = String.Empty;
	public string episodeName = String.Empty;
	public int PanSide = 0;
	public string starting_scene = String.Empty;
	public string max_drop = String.Empty;

	private DateTime m_lastCollectionTime;
	private DateTime m_nextCollectionTime;
	public Dictionary<int, CollectionLevel> collectionLevels = new Dictionary<int, CollectionLevel>();

	/// <summary>
	/// Keys run from 1 to MAX_EXHIBIT_LEVEL with no level 0, which is why a level 0 exhibit earns
	/// nothing and is never full.
	/// </summary>
	public Collection(string name)
	{
		m_id = name;
		for(int i = 1; i <= Constants.MAX_EXHIBIT_LEVEL; i++)
		{
			collectionLevels[i] = new CollectionLevel();
		}
	}

	public DateTime lastCollectionTime
	{
		get{ return m_lastCollectionTime; }
		set{
			m_lastCollectionTime = value;
			// Example: a timer of 3600 and a collection at 12:00 give 13:00. Level 0 has no entry,
			// so next equals last.
			if(this.collectionLevels.ContainsKey(this.Level))
			{
				this.m_nextCollectionTime = value.AddSeconds(this.collectionLevels[this.Level].timer);
			}
			else
			{
				this.m_nextCollectionTime = value;
			}
		}
	}

	public DateTime nextCollectionTime
	{
		get{ return this.m_nextCollectionTime; }
	}

	public bool IsFull
	{
		get{ return this.Level > 0 && Main.ServerTimestamp >= this.nextCollectionTime; }
	}

	/// <summary>
	/// Prefers the entry for Level+1, else the highest key not above Level, else the last entry
	/// enumerated. Example with keys 1 to 5: Level 2 gives level 3, and Level 5 gives level 5.
	/// </summary>
	public CollectionLevel GetCurrentRequirements()
	{
		CollectionLevel cl = null;
		CollectionLevel LastCL = null;
		int highestLevel = 0;
		int MaxLevel = -1;
		foreach(var kp in this.collectionLevels)
		{
			if(kp.Key == Level+1)
			{
				cl = kp.Value;
				break;
			}
			if(kp.Key <= Level && kp.Key > highestLevel)
			{
				highestLevel = kp.Key;
				cl = kp.Value;
			}
			LastCL = kp.Value;
			MaxLevel = kp.Key;
		}
		if(cl == null && Level >= MaxLevel)
		{
			return LastCL;
		}
		return cl;
	}

	public bool Collect()
	{
		int currencyValue = this.getCurrentCoinValue();
		if(currencyValue > 0)
		{
			myProfileManager.currentProfile.HasCollectedThisSession = true;
			myProfileManager.currentProfile.GrantNCurrency((ulong)currencyValue, false);
			// This also moves nextCollectionTime, and it must come before the rescheduling so the
			// new time is seen.
			this.lastCollectionTime = Main.ServerTimestamp;
			Service_Sound.play("ui_item_found", SoundType.EFFECT);
			Collection.ScheduleCollectionNotification();
			
			//analytics
			var lootResult = new Service_Loot.LootResult() {
				NCurrency = currencyValue
			};
			Analytics.ItemCollectEvent(lootResult, this.ID + "_" + this.Level, this.ID);

			return true;
		}
		return false;
	}

	public int getCurrentCoinValue()
	{
        if (this.collectionLevels.ContainsKey(this.Level))
        {
            int earningCap = this.collectionLevels[this.Level].earning_cap;
            double totalSeconds, secondsPassed;
            // Example: a cap of 100, a timer of 3600 and 1800 seconds since collecting give (100 /
            // 3600) * 1800 = 50; from 3600 seconds on the full cap is paid.
            totalSeconds = (this.nextCollectionTime - this.lastCollectionTime).TotalSeconds;
            secondsPassed = (Main.ServerTimestamp - this.lastCollectionTime).TotalSeconds;
            if(secondsPassed >= totalSeconds)
            {
                return earningCap;
            }
            else
            {
                return (int) ((earningCap / totalSeconds ) * secondsPassed);
            }
        }
        return 0;
	}
	
	public static Collection GetCollection(string name)
	{
		foreach(Collection c in collections)
		{
			if(c.ID == name)
			{
				return c;
			}
		}
		return null;
	}

	public static void ScheduleCollectionNotification()
	{
		// Cancels the one "exhibits" notification and re-arms it only if some exhibit's next time
		// is still in the future.
		NotificationManager.CancelLocalNotification("exhibits");
		DateTime earliestSchedule = DateTime.MaxValue;
		foreach(Collection c in collections)
		{
			if(c.nextCollectionTime > Main.ServerTimestamp && c.nextCollectionTime < earliestSchedule)
			{
				earliestSchedule = c.nextCollectionTime;
			}
		}
		if(earliestSchedule < DateTime.MaxValue)
		{
			NotificationManager.ScheduleLocalNotification("exhibits", earliestSchedule);
		}
	}

	public static void InitializeCollections()
	{
		XmlFile collectionsFile = new XmlFile ("data/xml/exhibits");
		foreach(GCXmlNode exhibit in collectionsFile.root.getChildren("exhibit"))
		{
			var newCollection = new Collection(exhibit.getAttribute("id"));
			foreach(GCXmlNode child in exhibit.getChildren())
			{
				// Each rarity tag gives an item id and a CSV of counts, with value i going to
				// level i+1; counts of zero or less are not stored.
				if(child.name == "common1" || child.name == "common2" || child.name == "common3" 
					|| child.name == "rare1" || child.name == "rare2" || child.name == "epic1" || child.name == "epic2")
				{
					string id = child.getAttribute("id");
					List<string> vals = GCTools.csvToStringList(child.text);
					for(int i = 0; i < vals.Count; i++)
					{
						int val = GCTools.stringToInt(vals[i]);
						if(val > 0)
						{
							newCollection.collectionLevels[i+1].requiredItems[id] = val;
						}
					}
				}
				if(child.name == "drops")
				{
					List<string> vals = GCTools.csvToStringList(child.text);
					for(int i = 0; i < vals.Count; i++)
					{
						// Values past the last level go to max_drop, and the last of them wins.
						if(newCollection.collectionLevels.ContainsKey(i+1))
						{
							newCollection.collectionLevels[i+1].build_drop_list = vals[i];
						}
						else
						{
							newCollection.max_drop = vals[i];
						}
					}
				}
				if(child.name == "timer")
				{
					int timer = GCTools.stringToInt(child.text);
					for(int i = 1; i <= newCollection.collectionLevels.Count; i++)
					{
						if(newCollection.collectionLevels[i] != null)
						{
							newCollection.collectionLevels[i].timer = timer;
						}
					}
				}
				if(child.name == "earning_cap")
				{
					List<string> vals = GCTools.csvToStringList(child.text);
					// Value i goes to level i+1 without a key check, so this list and the image
					// list must not be longer than the level count.
					for(int i = 0; i < vals.Count; i++)
					{
						newCollection.collectionLevels[i+1].earning_cap = GCTools.stringToInt(vals[i]);
					}
				}
				if(child.name == "image")
				{
					List<string> vals = GCTools.csvToStringList(child.text);
					for(int i = 0; i < vals.Count; i++)
					{
						newCollection.collectionLevels[i+1].textureID = vals[i];
					}
				}
				if(child.name == "episode")
				{
					newCollection.unlockVar = child.getAttribute("unlock_var");
					newCollection.episodeName = child.getAttribute("name");
					newCollection.starting_scene = child.getAttribute("starting_scene");
					newCollection.PanSide = GCTools.stringToInt(child.getAttribute("pan", "0"));
				}
				// The presence of the tag alone locks the exhibit.
				if(child.name == "locked")
				{
					newCollection.isLocked = true;
				}
			}
			Collection.collections.Add(newCollection);
		}
	}
	
	public static void Reset()
	{
		collections.Clear();
		InitializeCollections();
	}
}
