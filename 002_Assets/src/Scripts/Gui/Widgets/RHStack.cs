/*
 * Groups items under a stack id along with those already found, and reports how many remain and
 * whether the singular or plural id labels them.
 */
using System.Collections.Generic;

public class RHStack
{
    public string id;
    public string nonPluralID;
    public List<RHItem> items = new List<RHItem>();
    public List<RHItem> foundItems = new List<RHItem>();
		
    public int Difficulty
    {
        get
        {
            // Difficulty comes from the first item only, and an empty stack reports 0.
            if (items.Count > 0)
                return items[0].Difficulty;
            return 0;
        }
    }

    public RHStack(GCXmlNode node)
    {
        id = node.getAttribute("id");
        nonPluralID = node.getAttribute("non_plural");
    }

    internal string getCurrentText(ref int itemsToFind)
    {
        itemsToFind = getToFindCount();
        // Fewer than two remaining, including zero, uses the non_plural text. For example, 3 items
        // with 2 found leaves 1 and returns nonPluralID.
        if (itemsToFind < 2)
            return nonPluralID;
        return id;
    }

    public int getToFindCount()
    {
        return items.Count - foundItems.Count;
    }

    public List<RHItem> getNonFoundItems()
    {
        List<RHItem> nonFoundItems = new List<RHItem>(items);
        foreach (RHItem item in foundItems)
        {
            // Remove drops one occurrence for each found item.
            nonFoundItems.Remove(item);
        }
        return nonFoundItems;
    }
}
