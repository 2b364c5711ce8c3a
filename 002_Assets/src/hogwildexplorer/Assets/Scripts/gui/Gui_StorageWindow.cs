/*
 * Lists the items the player holds in storage tabs and updates the cards in place: m_myItems
 * records which items have cards, so each refresh removes cards for items no longer held and adds
 * cards for newly held ones. Refreshes run only while the window is active, on Open and on
 * switching tab by name.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;


public class Gui_StorageWindow : Gui_ShopWindow
{    
    /// <summary>
    /// Shared over all tabs; an item is added when its card is created and removed along with its
    /// card.
    /// </summary>
    private List<InventoryItem> m_myItems = new List<InventoryItem>();


    public void UpdateStorage()
    {
        if(NGUITools.GetActive(gameObject))
            PopulateItems();
    }

    public override void Open()
    {
        openTab(CurrentTab);
        base.Open();
        // base.Open activates the window first; otherwise UpdateStorage's active check would skip
        // the refresh.
        UpdateStorage();
    }

    public override void PopulateItems()
    {
        foreach (var tab in Tabs)
        {
            #region Items already available

            foreach (var item in myProfileManager.currentProfile.inventory.items)
            {
                if (m_myItems.Contains(item))
                {
                    if (item.StoreData.getTabID(id) == tab.name)
                    {
                        // A held, giftable item at quantity zero keeps its card, but a new item
                        // needs a nonzero quantity to get one.
                        if (item.Status != ItemStatus.IN_HAND || (item.Quantity == 0 && !item.Giftable))
                        {
                            //remove it from the tab
                            tab.RemoveItem(item.name);
                            m_myItems.Remove(item);
                            continue;
                        }
                    }
                }
                else if (item.StoreData.containsStore(id))
                {
                    if (item.StoreData.getTabID(id) == tab.name)
                    {
                        if (item.Status == ItemStatus.IN_HAND && item.Quantity != 0)
                        {
                            var newGui = tab.AddItem(getTemplate(item.StoreData.getStoreTemplate(id)));

                            if (newGui != null)
                            {
                                newGui.GetComponent <Gui_ItemTemplate>().Initialize(item, this);
                                m_myItems.Add(item);
                            }
                            else
                            {
                                Debug.Log("newGui is null!!");
                            }
                        }
                    }
                }
            }

            #endregion

            tab.Sort();
            tab.RepositionNow();
        }
    }

    public override void openTab(string tabName)
    {
        base.openTab(tabName);
        this.UpdateStorage();
    }
}
