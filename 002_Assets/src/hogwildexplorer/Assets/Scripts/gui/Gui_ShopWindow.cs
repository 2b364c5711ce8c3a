/*
 * Base class for tabbed shop windows: each tab is a paged grid, and cards come from prefabs looked
 * up by template id. At start it fills the tabs with purchasable items listed for this window's
 * store id. openMenu claims exclusivity, resets every tab, shows the current one and darkens the
 * screen; closeMenu fades out, and its fade end releases exclusivity, calls OnClose, hides the
 * window and unpauses the game service. CurrentTab holds the shown tab's index for paging.
 */
using System;
using UnityEngine;

public class Gui_ShopWindow : GuiWindow, ItemWindow
{
    #region Inspector Variables

    public ItemTemplate[] templates;

    public UIPageGrid[] Tabs;

    public int CurrentTab;
    private Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();

    #endregion

    #region ItemWindow Members

    /// <summary>
    /// Searches tabs in order and returns the first match, or null.
    /// </summary>
    GameObject ItemWindow.GetItem(string itemName)
    {
        GameObject o = null;

        for (var i = 0; i < Tabs.Length; i++)
        {
            o = Tabs[i].getItemByName(itemName);
            if (o != null)
            {
                break;
            }
        }

        return o;
    }

    #endregion

    /// <summary>
    /// Linear search; the first entry with a matching id wins, and null is returned when none does.
    /// </summary>
    protected GameObject getTemplate(string id)
    {
        for (var i = 0; i < templates.Length; i++)
        {
            if (templates[i].id == id)
            {
                return templates[i].prefab;
            }
        }

        return null;
    }

    public override void LocalStart()
    {
        // Cards are built before base start runs.
        PopulateItems();
        base.LocalStart();
    }

    public virtual void PopulateItems()
    {
        foreach (var tab in Tabs)
        {
            foreach (var item in myProfileManager.currentProfile.inventory.getPurchasable())
            {
                // This item is never listed in the shop.
                if (item.name == "obj_frenergy")
                {
                    continue;
                }
                if (item.StoreData.containsStore(id))
                {
                    if (item.StoreData.getTabID(id) == tab.name)
                    {
                        var newGui = tab.AddItem(getTemplate(item.StoreData.getStoreTemplate(id)));

                        if (newGui != null)
                        {
                            newGui.GetComponent <Gui_ItemTemplate>().Initialize(item, this);
                        }
                        else
                        {
                            Debug.Log("newGui is null!!");
                        }
                    }
                }
            }
        }
        this.openTab(CurrentTab);
    }

    #region Public Methods

    /// <summary>
    /// If no tab has the name, every tab is hidden and CurrentTab is unchanged; if several do, all
    /// of them are shown and the last becomes current.
    /// </summary>
    public virtual void openTab(string tabName)
    {
        for (var i = 0; i < Tabs.Length; i++)
        {
            if (Tabs[i].name == tabName)
            {
                Tabs[i].Show();
                var uiCheckbox = Tabs[i].GetComponentInChildren <UICheckbox>();
                if (uiCheckbox != null)
                {
                    uiCheckbox.isChecked = true;
                }
                CurrentTab = i;
                // Returns the tab to the page it was on.
                Tabs[i].gotoPage(Tabs[i].CurrentPage);
            }
            else
            {
                Tabs[i].Hide();
            }
        }
    }

    /// <summary>
    /// An index out of range hides every tab and leaves CurrentTab as it was.
    /// </summary>
    public virtual void openTab(int index)
    {
        for (var i = 0; i < Tabs.Length; i++)
        {
            if (i == index)
            {
                Tabs[i].Show();
                var uiCheckbox = Tabs[i].GetComponentInChildren <UICheckbox>();
                if (uiCheckbox != null)
                {
                    uiCheckbox.isChecked = true;
                }
                CurrentTab = i;
                Tabs[i].gotoPage(Tabs[i].CurrentPage);
            }
            else
            {
                Tabs[i].Hide();
            }
        }
    }

    [Serializable]
    public class ItemTemplate
    {
        public GameObject prefab;

        public string id;
    }

    public void closeMenu()
    {
        Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_out"), SoundType.EFFECT);
        GCTools.playTweens(gameObject, 0, false, false, gameObject, "fade_complete");
        UIDarkener.Instance.Hide(gameObject);
    }

    /// <summary>
    /// Runs after the fade-out started in closeMenu, called by name through the tween.
    /// </summary>
    public void fade_complete()
    {
        exclusivity.drop(this);

        if (OnClose != null)
            OnClose(this);

        NGUITools.SetActive(gameObject, false);
        Service.get<Service_RHog>().Paused = false;
    }

    internal virtual void openMenu()
    {
        exclusivity.request(this);
        Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
        NGUITools.SetActive(gameObject, true);
        GCTools.playTweens(gameObject, 0, true, false);
        for (var i = 0; i < Tabs.Length; i++)
        {
            // Tabs are reset before reopening the saved tab, so each opening starts from a reset
            // grid.
            Tabs[i].Reset();
        }
        this.openTab(CurrentTab);
        UIDarkener.Instance.Show(gameObject, 0);
    }

    /// <summary>
    /// Opens the menu, then switches to a tab holding the item and pages to the item's parent; if
    /// several tabs hold it, the last one ends up shown.
    /// </summary>
    internal void openToItem(string itemName)
    {
        openMenu();
        //find tab
        for (var i = 0; i < Tabs.Length; i++)
        {
            var item = Tabs[i].getItemByName(itemName);

            if (item != null)
            {
                openTab(i);
                Tabs[i].gotoPage(item.transform.parent.gameObject);
            }
        }
    }

    internal void openToTab(string tabName)
    {
        // openMenu first shows the saved tab; the named tab replaces it right after.
        openMenu();
        openTab(tabName);
    }

    #endregion

    private void DisableTabs()
    {
        for (var i = 0; i < Tabs.Length; i++)
        {
            NGUITools.SetActive(Tabs[i].transform.parent.gameObject, false);
        }
    }

    /// <summary>
    ///   Go to previous page of current tab
    /// </summary>
    private void prevPage()
    {
        Tabs[CurrentTab].prevPage();
    }

    /// <summary>
    ///   Go to next page of current tab
    /// </summary>
    private void nextPage()
    {
        Tabs[CurrentTab].nextPage();
    }

    #region Public Methods

    public override void Open()
    {
        openMenu();
    }

    public override void Close()
    {
        closeMenu();
    }

    #endregion

}
