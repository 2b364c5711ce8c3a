/*
 * Loads the episode list from data/xml/episodes, in file order, into a static list the first time
 * an EpisodeManager is constructed. It then answers progress questions from the current profile.
 * Episodes unlock in list order: an episode can begin only once the one before it is complete. The
 * static queries read the list directly, so an instance must be created before any of them is
 * called.
 */
using System.Collections.Generic;
using UnityEngine;

public class EpisodeManager
{
	private static List<EpisodeData> episodes;

	public static bool IsPlayerWithinEpisode = false;

	public EpisodeManager()
	{
		if (episodes == null)
		{
			Initialize();
		}
	}

	private static void Initialize()
	{
		episodes = new List<EpisodeData>();
		XmlFile file = new XmlFile("data/xml/episodes");
		if (file.status)
		{
			foreach (GCXmlNode listNode in file.root.getChildren("list"))
			{
				// Only list nodes whose type is episodes contribute, and their order sets the
				// unlock chain.
				if (listNode.getAttribute("type") == "episodes")
				{
					foreach (GCXmlNode node in listNode.getChildren("episode"))
					{
						episodes.Add(new EpisodeData(node));
					}
				}
			}
		}
		else
		{
			Debug.LogWarning("Episodes not found!");
		}
	}

	public static EpisodeData GetEpisodeData(string id)
	{
		// A scene path such as ep2/room1 reduces to ep2, so a lastScene value can be looked up
		// directly.
		if (id.Contains("/"))
		{
			id = id.Substring(0, id.IndexOf("/"));
		}
		foreach (EpisodeData ed in episodes)
		{
			if (ed.ID == id)
			{
				return ed;
			}
		}
		return null;
	}

	public static bool IsEpisode(string id)
	{
		return !string.IsNullOrEmpty(id) && GetEpisodeData(id) != null;
	}

	public static bool IsComplete(string id)
	{
		// Completion is the profile variable _<id>_complete, and any value of 1 or more counts.
		// The id is used exactly as passed, without the slash trimming that GetEpisodeData does.
		return myProfileManager.currentProfile.getVar("_" + id + "_complete") >= 1;
	}

	public static bool HasBeenStarted(string id)
	{
		// An episode counts as started when the profile's lastScene lies inside it, for example id
		// ep2 with lastScene ep2/room1. A completed episode never counts as started.
		return !IsComplete(id) && myProfileManager.currentProfile.lastScene.StartsWith(id + "/");
	}

	public static bool HasKeyBeenPurchased(string id)
	{
		// The key is the inventory item <id>_key, and it counts only while its status is IN_HAND.
		InventoryItem key = myProfileManager.currentProfile.getItem(id + "_key");
		return key != null && key.Status == ItemStatus.IN_HAND;
	}

	/// <summary>
	/// Returns -1 for an unknown id, 0 while the previous episode in list order is incomplete, and
	/// 1 otherwise. The first episode, at index 0, always gives 1 when it exists.
	/// </summary>
	public static int CanBegin(string id)
	{
		EpisodeData episode = GetEpisodeData(id);
		if (episode == null)
		{
			return -1;
		}
		int index = episodes.IndexOf(episode);
		if (index > 0 && !IsComplete(episodes[index - 1].ID))
		{
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// Returns the first episode in list order that is not complete, or an empty string when all
	/// are complete.
	/// </summary>
	public static string GetNextEpisodeID()
	{
		foreach (EpisodeData ed in episodes)
		{
			if (!IsComplete(ed.ID))
			{
				return ed.ID;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Unlike GetNextEpisodeID, this also skips episodes that were started or are still locked, so
	/// it can return empty while incomplete episodes remain.
	/// </summary>
	public static string GetAvailableEpisodeID()
	{
		foreach (EpisodeData ed in episodes)
		{
			if (!IsComplete(ed.ID) && !HasBeenStarted(ed.ID) && CanBegin(ed.ID) >= 1)
			{
				return ed.ID;
			}
		}
		return string.Empty;
	}
}
