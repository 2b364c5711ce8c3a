/*
 * Holds one exhibit level's requirements, keyed by InventoryItem objects, plus display data.
 * IsCollectionCompletable is true when every required item's Quantity meets its count, and also
 * when nothing is required.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemCollection {
	public string collectionName = string.Empty;
	public Dictionary<InventoryItem, int> requiredItems = new Dictionary<InventoryItem, int>();
	public ushort CollectionLevel;
	public string textureID = string.Empty;
	public string BuildDrop = string.Empty;
	public ushort TotalLevels;
	public string EpisodeName = string.Empty;
	public string StartingScene = String.Empty;
	public string UnlockVar = String.Empty;
	public int PanSide = 0;

	public ItemCollection() { }

	public bool IsCollectionCompletable()
	{
		foreach(KeyValuePair<InventoryItem, int> kp in requiredItems)
		{
			if(kp.Key.Quantity  < kp.Value)
			{
				return false;
			}
		}
		return true;
	}
}
