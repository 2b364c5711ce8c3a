/*
 * Turns named drop tables parsed from XML into loot, either as a preview or as an actual grant to
 * the current profile. ProcessLootTable fills a static id-to-LootDrop map. GetLootResult and
 * GetDropRates read that map without changing the profile. Loot reads the profile's current roll,
 * advances LootCounter and grants currencies and items. Each table holds item drops, which apply
 * when the roll falls inside their inclusive range, plus links to other tables; links are resolved
 * by recursion and merged into one LootResult.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Service_Loot : Service
{
    /// <summary>
    /// Totals for one resolution of a table: NCurrency sums "credits" drops, PCurrency sums "cash"
    /// drops, and Items maps each inventory item to its summed quantity.
    /// </summary>
    public class LootResult
    {
        public int NCurrency = 0;

        public int PCurrency = 0;

        public Dictionary<InventoryItem, int> Items = new Dictionary<InventoryItem, int>();

        public Dictionary<string, Currency> Currencies = new Dictionary<string, Currency>();

        public bool isEmpty = false;

        public LootResult()
        {
        }

        /// <summary>
        /// Builds a result holding a single item with quantity 1.
        /// </summary>
        public LootResult(int ncurrency, int pcurrency, InventoryItem item)
        {
            NCurrency = ncurrency;
            PCurrency = pcurrency;
            Items.Add(item, 1);
        }

        public struct Currency
        {
            public enum eCurrencyType
            {
                GRIND,
                PREMIUM,
                PREMIUM_GRIND,
                REAL
            }

            public Currency(eCurrencyType currencyType, int amount)
            {
                CurrencyType = currencyType;
                Amount = amount;
            }

            public eCurrencyType CurrencyType;

            public int Amount;
        }
    }

    /// <summary>
    /// Static, so tables loaded through any instance are shared by all of them. Dictionary.Add
    /// throws on an id already present, so each drop_table id must be unique across every call to
    /// ProcessLootTable.
    /// </summary>
    private static Dictionary<string, LootDrop> DropTables = new Dictionary<string, LootDrop>();

    public void ProcessLootTable(GCXmlNode node)
    {
        foreach (GCXmlNode drop_table in node.getChildren("drop_table"))
        {
            string id = drop_table.getChild("id").getAttribute("value");
            LootDrop loot = new LootDrop(drop_table.getChild("list"));

            DropTables.Add(id, loot);
        }
    }

    public LootResult GetLootResult(string id)
    {
        return GetLootResult(id, false);
    }

    /// <summary>
    /// Returns the numbers 1 to 100 in random order, each exactly once, by repeatedly removing a
    /// random element from the ordered list. Random.Range with int bounds excludes the upper bound,
    /// so with 100 entries left idx falls in 0..99.
    /// </summary>
    public static List<int> GenerateLootRoll()
    {
        List<int> rolls = new List<int>();
        
        //Creates numbers (1-100) and be placed in a list
        for (int i = 1; i <= 100; i++) 
        {  
            rolls.Add(i); 
        }
        List<int> result = new List<int>();
        int idx = 0;
        //extract a number from the list at random
        while (rolls.Count > 0)
        {
            idx = UnityEngine.Random.Range(0, rolls.Count);
            result.Add(rolls[idx]);
            rolls.RemoveAt(idx);
        }   

        return result;
    }

    /// <summary>
    /// Previews a table without granting anything or advancing LootCounter, so it reads the same
    /// roll that the next Loot call will consume. With checkLootRoll false, every item drop counts
    /// regardless of its range. Links are followed here without a range test. Because the roll
    /// never changes, each of a link's Quantity repetitions yields the same result: a link with
    /// Quantity 3 to a table giving 10 credits adds 30.
    /// </summary>
    public LootResult GetLootResult(string id, bool checkLootRoll)
    {
        LootResult results = new LootResult();

        if (DropTables.ContainsKey(id))
        {
            LootDrop lootDrop = DropTables[id];
            // LootRolls must hold an entry at LootCounter, since it is indexed even when
            // checkLootRoll is false.
            int roll = myProfileManager.currentProfile.LootRolls[myProfileManager.currentProfile.LootCounter];

            foreach (var drop in lootDrop.ItemDrops)
            {
                if (checkLootRoll && (roll < drop.StartRange || roll > drop.EndRange)) 
                    continue;

                // A continue inside this switch moves on to the next drop, so only ids other than
                // xp, credits and cash reach the inventory lookup below.
                switch (drop.ID)
                {
                    case "xp":
                        continue;

                    case "credits":
                        // DoubleCoinBoost doubles credits, so a drop of 50 adds 100.
                        results.NCurrency += myProfileManager.currentProfile.DoubleCoinBoost ? drop.Quantity * 2 : drop.Quantity;
                        continue;

                    case "cash":
                        results.PCurrency += drop.Quantity;
                        continue;
                }

                // Every inventory item whose name equals the drop id is added; an id with no
                // matching item adds nothing.
                foreach (InventoryItem item in myProfileManager.currentProfile.inventory.items)
                {
                    if (item.name == drop.ID)
                    {
                        results.Items.Add(item, drop.Quantity);
                    }
                }
            }

            foreach (var link in lootDrop.Links)
            {
                for (int i = link.Quantity; i > 0; i--)
                {
                    LootResult linkResults = GetLootResult(link.ID, checkLootRoll);

                    results.NCurrency += linkResults.NCurrency;
                    results.PCurrency += linkResults.PCurrency;

                    foreach (var item in linkResults.Items)
                    {
                        // Merges quantities: an item already at 2 plus 3 from the linked table
                        // becomes 5.
                        results.Items[item.Key] = results.Items.ContainsKey(item.Key) ? results.Items[item.Key] + item.Value : item.Value;
                    }
                }
            }
        }

        return results;
    }

    /// <summary>
    /// Lists the raw drop entries reachable from a table. Currency and xp entries are left out, and
    /// so are ids that getItem cannot resolve. Links are expanded recursively once each, with
    /// neither their range nor their Quantity applied.
    /// </summary>
    public List<LootDrop.drop> GetDropRates(string id)
    {
        List<LootDrop.drop> results = new List<LootDrop.drop>();

        if (DropTables.ContainsKey(id))
        {
            LootDrop lootDrop = DropTables[id];

            foreach (var drop in lootDrop.ItemDrops)
            {
                if (drop.ID == "credits" || drop.ID == "cash" || drop.ID == "xp")
                    continue;

                InventoryItem item = myProfileManager.currentProfile.getItem(drop.ID);

                if (item != null)
                {
                    results.Add(drop);
                }
            }

            foreach (var link in lootDrop.Links)
            {
                List<LootDrop.drop> result_items = GetDropRates(link.ID);

                foreach (var drop in result_items)
                {
                    results.Add(drop);
                }
            }
        }

        return results;
    }

    /// <summary>
    /// Resolves a table for real. The roll at LootCounter is read and the counter advanced before
    /// anything else, so each linked table resolved below, and each of a link's Quantity
    /// repetitions, consumes its own later roll. Unlike the preview, links are also gated by their
    /// own range.
    /// </summary>
    public LootResult Loot(string id)
    {
        LootResult results = new LootResult();

        if (DropTables.ContainsKey(id))
        {
            LootDrop lootDrop = DropTables[id];
            int roll = myProfileManager.currentProfile.LootRolls[myProfileManager.currentProfile.LootCounter];

            myProfileManager.currentProfile.LootCounter++;

            foreach (var drop in lootDrop.ItemDrops)
            {
                if (roll < drop.StartRange || roll > drop.EndRange)
                    continue;

                switch (drop.ID)
                {
                    case "xp":
                        continue;

                    case "credits":
                        int credits = myProfileManager.currentProfile.DoubleCoinBoost ? drop.Quantity * 2 : drop.Quantity;
                        // The amount granted and the amount reported are the same, possibly
                        // doubled, value.
                        myProfileManager.currentProfile.GrantNCurrency((ulong)credits, false);
                        results.NCurrency += credits;
                        continue;

                    case "cash":
                        myProfileManager.currentProfile.GrantPCurrency((ulong)drop.Quantity, false);
                        results.PCurrency += drop.Quantity;
                        continue;
                }

                foreach (InventoryItem item in myProfileManager.currentProfile.inventory.items)
                {
                    if (item.name == drop.ID)
                    {
                        // Grants one unit per quantity. Purchaseable items become powerups by
                        // class, materials go to AddMaterial, and anything else goes through
                        // itemGrabbed. The result records the whole quantity once.
                        for (int i = drop.Quantity; i > 0; i--)
                        {
                            if (item.IsPurchaseable)
                            {
                                myProfileManager.currentProfile.AddPowerup(item.ItemClass);
                            }
                            else if (item.IsMaterial)
                            {
                                myProfileManager.currentProfile.AddMaterial(item);
                            }
                            else
                            {
                                myProfileManager.currentProfile.inventory.itemGrabbed(drop.ID, false, false);
                            }
                        }
                        
                        results.Items.Add(item, drop.Quantity);
                    }
                }
            }

            foreach (var link in lootDrop.Links)
            {
                if (roll < link.StartRange || roll > link.EndRange)
                    continue;

                for (int i = link.Quantity; i > 0; i--)
                {
                    LootResult linkResults = Loot(link.ID);

                    results.NCurrency += linkResults.NCurrency;
                    results.PCurrency += linkResults.PCurrency;

                    foreach (var item in linkResults.Items)
                    {
                        results.Items[item.Key] = results.Items.ContainsKey(item.Key) ? results.Items[item.Key] + item.Value : item.Value;
                    }
                }
            }

            
        }
        else
        {
            // An unknown id grants nothing and returns the empty result.
            Debug.Log("Loot table '" + id + "' is not defined!");
        }

        return results;
    }
}

/// <summary>
/// Parsed form of one drop_table list. ItemDrops come from drop_item children, whose ID is an item
/// name or one of the currency keys handled by Service_Loot. Links come from drop_droptable
/// children, whose ID names another table. Each child must provide start, end, link_id and quantity
/// nodes.
/// </summary>
public class LootDrop
{
    public List<drop> ItemDrops = new List<drop>();
    public List<drop> Links = new List<drop>();

    public LootDrop(GCXmlNode dropList)
    {
        foreach (GCXmlNode dropItem in dropList.getChildren("drop_item"))
        {
                ItemDrops.Add(new drop(
                    GCTools.stringToInt(dropItem.getChild("start").getAttribute("value")),
                    GCTools.stringToInt(dropItem.getChild("end").getAttribute("value")),
                    dropItem.getChild("link_id").getAttribute("value"),
                    GCTools.stringToInt(dropItem.getChild("quantity").getAttribute("value"))));
        }

        foreach (GCXmlNode dropList_item in dropList.getChildren("drop_droptable"))
        {
                Links.Add(new drop(
                    GCTools.stringToInt(dropList_item.getChild("start").getAttribute("value")),
                    GCTools.stringToInt(dropList_item.getChild("end").getAttribute("value")),
                    dropList_item.getChild("link_id").getAttribute("value"),
                    GCTools.stringToInt(dropList_item.getChild("quantity").getAttribute("value"))));
        }
    }

    public struct drop
    {
        public int StartRange;
        public int EndRange;
        public string ID;
        public int Quantity;
        public int dropChance;

        public drop(int start, int end, string id, int quantity)
        {
            StartRange = start;
            EndRange = end;
            ID = id;
            Quantity = quantity;
            // Size of the inclusive range: start 1 and end 25 give 25, that is 25 of the 100
            // values GenerateLootRoll produces.
            dropChance = end - start + 1;
        }
    }
}
