/*
 * Runs the premium currency store: opening it rebuilds its tabs from the profile's premium
 * purchases in store group "StoreC", then logs a shop-open event. For each tab, PopulateItems
 * drops expired cards and cards for items that another item replaces, keeps only the first item
 * naming a given replace target, adds any missing card, then sorts and lays out the tab. Closing
 * logs a close event unless a purchase button click was flagged, in which case only the flag is
 * cleared.
 */
#region

using System.Collections.Generic;

using UnityEngine;

#endregion

public class Gui_CurrencyStoreWindow : Gui_ShopWindow
{
    #region Public Methods

    internal override void openMenu()
    {
        base.openMenu();
        // Base openMenu has already shown the current tab; PopulateItems re-syncs the cards and
        // reopens it.
        this.PopulateItems();
        Analytics.shopOpenedEvent("PremiumStore", id, "CurrencyStoreWindow");
    }

    #region Event Handlers

    private void close_clicked()
    {
        if (!Analytics.clickedPurchaseButton)
        {
            Analytics.PurchaseClose();
            Analytics.uiInteractionEvent("PremiumStore", "close", "Gui_CurrencyStoreWindow", string.Empty);
        }
        else
        {
            Analytics.clickedPurchaseButton = false;
        }

        closeMenu();
    }

    #endregion

    #endregion

    public override void PopulateItems()
    {
        var expectedStoreGroup = "StoreC";
        // Shared across all tabs, so a replace target recorded while scanning one tab also removes
        // that id from later tabs. Order matters: an item is removed only if its replacer was
        // scanned earlier in the same call.
        var replacements = new List<string>();

        foreach (var tab in Tabs)
        {
            foreach (var item in myProfileManager.currentProfile.inventory.premiumpurchases)
            {
                //If it is from the correct store group
                if (item.tab == tab.name && item.storeGroup == expectedStoreGroup)
                {
                    //If still bundle being displayed...check if it has expired and if so, remove it.
                    if (item.Expires && item.IsExpired)
                    {
                        if (tab.getItemByName(item.id) != null)
                        {
                            tab.RemoveItem(item.id);
                        }
                    }
                    else if (replacements.Contains(item.id))
                    {
                        if (tab.getItemByName(item.id) != null)
                        {
                            tab.RemoveItem(item.id);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(item.replace))
                        {
                            // First claimant wins: if A and B both replace X, A is kept and X
                            // recorded, while B is removed below.
                            if (!replacements.Contains(item.replace))
                            {
                                replacements.Add(item.replace);
                            }
                            else
                            {
                                if (tab.getItemByName(item.id) != null)
                                {
                                    tab.RemoveItem(item.id);
                                }

                                continue;
                            }
                        }

                        // PopulateItems runs on every open, so existing cards are kept rather than
                        // duplicated.
                        if (tab.getItemByName(item.id) != null)
                        {
                            continue;
                        }

                        var newGui = tab.AddItem(getTemplate(item.template));

                        if (newGui != null)
                        {
                            newGui.GetComponent <Gui_PremiumItemTemplate>().Initialize(item, this);
                        }
                        else
                        {
                            Debug.Log("newGui is null!!");
                        }
                    }
                }
            }

            tab.Sort();
            tab.RepositionNow();
        }
        this.openTab(CurrentTab);
    }
}
