/*
 * Turns a loot result and optional extra rewards into Reward entries, then rebuilds the grid with
 * one item per entry, each cloned from itemTemplate. Each call first destroys the grid's existing
 * children, so the panel shows only the latest set. After the items are added, RefreshLayout
 * repositions the grid and asks any UI_CenterChildren on it to recenter.
 */
using UnityEngine;

using System.Collections.Generic;

public class UIRewardsPanel : MonoBehaviour {

    /// <summary>
    /// Display data passed to Gui_RewardTemplate.Initialize; count is a string, and rewards built
    /// from loot keep the default prefix, an empty tooltip and unlocked false.
    /// </summary>
    public class Reward
    {
        public string tooltip = string.Empty;
        public string textureId;

        public string prefix = "+";
        public string name;
        public string count;

        public bool unlocked;
    }

    public GameObject itemTemplate;
    public UIGrid grid;


    public void UpdateRewards(Service_Loot.LootResult loot)
    {
        UpdateRewards(loot, null);
    }

    public void UpdateRewards(Service_Loot.LootResult loot, List<Reward> otherRewards)
    {
        GCTools.DestroyChildGameObjects(grid.transform);
		
        List<Reward> rewards = new List<Reward>();

        // Empty loot contributes nothing, but otherRewards are still shown; the order is items,
        // then cash, then credits, then the extra rewards.
        if (!loot.isEmpty && loot.Items != null)
        {
            foreach (var entry in loot.Items)
            {
                Reward r = new Reward();

                r.name = entry.Key.name;
                r.textureId = entry.Key.SpriteName;
                r.count = entry.Value.ToString();
				
                rewards.Add(r);
            }

            // A currency gets an entry only when it is positive, so a zero balance adds no item.
            if (loot.PCurrency > 0)
            {
                Reward r = new Reward();

                r.name = "cash";
                r.textureId = "diamond_icon_l";
                r.count = loot.PCurrency.ToString();

                rewards.Add(r);
            }

            if (loot.NCurrency > 0)
            {
                Reward r = new Reward();

                r.name = "credits";
                r.textureId = "coin_icon_l";
                r.count = loot.NCurrency.ToString();
				
                rewards.Add(r);
            }
        }

        if (otherRewards != null)
        {
            rewards.AddRange(otherRewards);
        }

        foreach (Reward r in rewards)
        {
            GameObject newGui = NGUITools.AddChild(grid.gameObject, itemTemplate);

            if (newGui != null)
            {
                newGui.name = r.name;
                newGui.GetComponent<Gui_RewardTemplate>().Initialize(r);
            }
            else
            {
                Debug.Log("newGui is null!!");
            }
        }

        RefreshLayout();
    }

    public void RefreshLayout()
    {
        // The grid is laid out before centering is flagged, so UI_CenterChildren recenters on its
        // next Update from the new item positions.
        grid.Reposition();

        UI_CenterChildren centerChildren = grid.GetComponent<UI_CenterChildren>();

        if (centerChildren != null)
        {
            centerChildren.repositionNow = true;
        }
    }
}
