/*
 * Displays one shop or storage item with its name, quantity, icon and up to three buttons (buy,
 * gift, use), and runs the actions those buttons trigger. Initialize sets the labels and decides
 * once which buttons stay visible and which method name each UIButtonMessage sends to this object.
 * Update then enables or disables buttons every frame from the item's live quantity and state.
 * Purchase and PurchasePremium check the player's balance and ask for confirmation through the
 * shared confirm window, except in tutorial mode. When the balance is short, they open the
 * currency store and record analytics context. The action methods are virtual and can be
 * overridden.
 */
using System;
using UnityEngine;

public class Gui_ItemTemplate : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel quantityLabel;
    public UISprite itemImage;
    public UIButton buyButton;
    public UIButton giftButton;
    public UIButton useButton;

    /// <summary>
    /// Owning store window; its id and game object name choose the analytics location and the lock
    /// variable.
    /// </summary>
    protected Gui Store;
    public InventoryItem Item;

    public virtual void Initialize(InventoryItem item, Gui store)
    {
        Store = store;
        Item = item;

        nameLabel.text = Localization.Localize(item.name);
        // Appends the item name to the existing game object name instead of replacing it.
        name += item.name;

        // resize the icon
        if (itemImage != null)
        {
            Vector3 tempOriginalScale = itemImage.transform.localScale;
            itemImage.spriteName = (item.SpriteName);
            GCTools.ScaleSprite(itemImage, tempOriginalScale, true);
        }

        if (quantityLabel != null)
        {
            // Initial quantity: 3 with a max of 10 shows "3/10", 3 with no max shows "3", and zero
            // or below shows nothing.
            if (item.Quantity > 0)
            {
                if (item.MaxQuantity > 0)
                {
                    quantityLabel.text = item.Quantity.ToString() + "/" + item.MaxQuantity.ToString();
                }
                else
                {
                    quantityLabel.text = item.Quantity.ToString();
                }
            }
            else
            {
                quantityLabel.text = string.Empty;
            }
        }

        // Each cost stays zero when the store data has no "cash" or "credits" entry.
        int creditCost = 0;
        int cashCost = 0;

        if (item.StoreData.getPurchaseCosts(StoreData.CurrencyType.PURCHASE_PREMIUM).ContainsKey("cash"))
        {
            cashCost = item.StoreData.getPurchaseCosts(StoreData.CurrencyType.PURCHASE_PREMIUM)["cash"];
        }

        if (item.StoreData.getPurchaseCosts(StoreData.CurrencyType.PURCHASE_RESOURCES).ContainsKey("credits"))
        {
            creditCost = item.StoreData.getPurchaseCosts(StoreData.CurrencyType.PURCHASE_RESOURCES)["credits"];
        }

		// If we have buy option set this
		if (buyButton != null && item.ItemClass != null)
        {
			if(item.Purchasable)
			{				
	            // Premium is chosen only when a cash price exists and the item's default purchase
	            // type is PREMIUM. Otherwise the button shows the credit cost, prefixed by the
	            // character at code point 162, and calls Purchase.
	            if (cashCost > 0 && item.Default_purchase_type == PurchaseType.PREMIUM)
	            {
	                buyButton.GetComponentInChildren<UILabel>().text = cashCost.ToString();
					// UIButtonMessage sends functionName to target on click, so this wires the
					// button to PurchasePremium on this object.
					buyButton.GetComponent<UIButtonMessage>().target = gameObject;
	                buyButton.GetComponent<UIButtonMessage>().functionName = "PurchasePremium";
	            }
	            else
	            {
	                buyButton.GetComponentInChildren<UILabel>().text = Char.ConvertFromUtf32(162) + " " + creditCost.ToString();
					buyButton.GetComponent<UIButtonMessage>().target = gameObject;
	                buyButton.GetComponent<UIButtonMessage>().functionName = "Purchase";
	            }
				// An optional lock script receives the store-specific locked variable and, as its
				// original text, the cost text just written to the label.
				Gui_VariableLock lockScript = buyButton.GetComponent<Gui_VariableLock>();
				if(lockScript != null)
				{
					lockScript.lockedVar = item.StoreData.GetLockedVar(store.gameObject.name);
					lockScript.originalText = buyButton.GetComponentInChildren<UILabel>().text;
				}
			}
			else
			{
				buyButton.gameObject.SetActive(false);
			}
        }

        // If we have publish item option, add the click delegate
        if (giftButton != null)
        {
			// The gift button is kept only for items with an item class and a publish id, and it
			// then calls Publish.
			if(item.ItemClass != null && !String.IsNullOrEmpty(item.PublishID))
			{
                giftButton.GetComponent<UIButtonMessage>().target = gameObject;
                giftButton.GetComponent<UIButtonMessage>().functionName = "Publish";
			}
			else
			{
				NGUITools.SetActive(giftButton.gameObject,false);
			}
        }

        // If this is a useable item add delegate that handles click
        if (useButton != null)
        {
            // The use button is kept only for purchaseable, non-material items with an item class,
            // and it then calls UseItem.
            if (item.ItemClass != null && item.IsPurchaseable && !item.IsMaterial)
            {
				useButton.GetComponent<UIButtonMessage>().target = gameObject;
                useButton.GetComponent<UIButtonMessage>().functionName = "UseItem";
            }
            else
            {
                NGUITools.SetActive(useButton.gameObject,false);
            }
        }
    }

    void OnLocalize(Localization loc)
    {
        if (Item != null)
        {
            nameLabel.text = Localization.Localize(Item.name);
        }
    }
    /// <summary>
    /// Skips the refresh while no game is current.
    /// </summary>
    void Update()
    {
        if(Game.current == null)
        {
            return;
        }
        localUpdate();
    }
    /// <summary>
    /// Per-frame refresh. The name and quantity text are rewritten every frame. The gift and use
    /// buttons are updated only while active, so buttons hidden in Initialize stay hidden.
    /// </summary>
    protected virtual void localUpdate()
    {

        if (Item != null)
        {
            nameLabel.text = Localization.Localize(Item.name);

            if (quantityLabel != null)
            {
                if (Item.MaxQuantity > 0)
                {
                    // Unlike Initialize, this shows the absolute quantity and shows zero as "0",
                    // so the empty label from Initialize is replaced on the first frame. A
                    // quantity of -2 displays as "2".
                    quantityLabel.text = Mathf.Abs(Item.Quantity).ToString() + "/" + Item.MaxQuantity.ToString();

                    if (buyButton != null)
                    {
                        // Buying stops at the cap: with Quantity 10 and MaxQuantity 10 the buy
                        // button is disabled, and it is enabled again once the quantity drops
                        // below the cap.
                        if (Item.Quantity >= Item.MaxQuantity)
                        {
                            buyButton.isEnabled = false;
                        }
                        else
                        {
                            if (!buyButton.isEnabled)
                                buyButton.isEnabled = true;
                        }
                    }
                }
                else
                {
                    quantityLabel.text = Mathf.Abs(Item.Quantity).ToString();
                }
            }
            if (giftButton != null && Item.ItemClass != null && !String.IsNullOrEmpty(Item.PublishID) && NGUITools.GetActive(giftButton.gameObject))
            {
                if (Item.CanAskToWall)
                {
                    // A MaxQuantity of zero or less means no cap, so the gift button is then
                    // enabled whenever asking to the wall is allowed.
                    if (Item.MaxQuantity <= 0 || Item.Quantity < Item.MaxQuantity)
                    {
                        giftButton.isEnabled = true;
                    }
                    else
                    {
                        giftButton.isEnabled = false;
                    }
                }
                else
                {
                    giftButton.isEnabled = false;
                }
            }
            if (useButton != null && NGUITools.GetActive(useButton.gameObject))
            {
                if (Item.ItemClass != null && Item.IsPurchaseable && !Item.IsMaterial)
                {
                    // Enabled only while the item reports that it can be used as a powerup.
                    if (Item.CanUsePowerup())
                    {
                        useButton.isEnabled = true;
                    }
                    else
                    {
                        useButton.isEnabled = false;
                    }
                }
                else
                {
                    useButton.isEnabled = false;
                }
            }
        }
    }
    /// <summary>
    /// Credit purchase. With enough credits, the confirm window opens with PurchaseConfirmed as its
    /// callback, or the purchase is confirmed directly in tutorial mode. Without enough credits,
    /// the coins tab of the currency store opens and analytics records where the shortfall
    /// happened.
    /// </summary>
    public virtual void Purchase()
    {
        if (Item != null)
        {
            int creditCost = Item.StoreData.getPurchaseCosts(StoreData.CurrencyType.PURCHASE_RESOURCES)["credits"];

            if (myProfileManager.currentProfile.HasNCurrency((ulong)creditCost))
            {
                if (!myProfileManager.currentProfile.TutorialMode)
                {
                    Gui_ConfirmPurchaseWindow confirmWindow = GuiManager.current.getGui("confirm_purchase") as Gui_ConfirmPurchaseWindow;
                    if (confirmWindow != null)
                    {
                        Gui_ConfirmPurchaseWindow.PurchaseConfirmationEvent myDelegate = new Gui_ConfirmPurchaseWindow.PurchaseConfirmationEvent(this.PurchaseConfirmed);
                        confirmWindow.Open(Localization.Localize(Item.name), Localization.Localize(Item.ToolTip), Localization.Localize(Char.ConvertFromUtf32(162) + " " + creditCost.ToString()), itemImage.atlas, itemImage.spriteName, myDelegate,"Confirm Purchase");
                    }
                }
                else
                {//don't bother asking in tutorial
                    PurchaseConfirmed(true);
                }
            }
            else
            {
                Gui_CurrencyStoreWindow csw = (Gui_CurrencyStoreWindow)GuiManager.current.getGui("currency_store_window");
                csw.openToTab("coins");

                Analytics.PurchaseType = Analytics.EPurchaseType.BUYCOINS;

                // Location priority: the blueprint item comes first, then the store id, then the
                // item type, with UNKNOWN for any other type.
                if (Item.name == "mat_blueprint")
                {
                    Analytics.PurchaseLocation = Analytics.EPurchaseLocation.BLUEPRINT;
                }
                else if (Store.id == "single_exhibit")
                {
                    Analytics.PurchaseLocation = Analytics.EPurchaseLocation.EXHIBITS;
                }
                else if (Store.id == "hintshop")
                {
                    Analytics.PurchaseLocation = Analytics.EPurchaseLocation.HINTMINISTORE;
                }
                else if (Store.id == "hobshop")
                {
                    Analytics.PurchaseLocation = Analytics.EPurchaseLocation.HOBPOWERUPS;
                }
                else
                {
                    switch (Item.ItemType)
                    {
                        case ItemType.MATERIAL: Analytics.PurchaseLocation = Analytics.EPurchaseLocation.SHOPMATERIALS; break;
                        case ItemType.POWERUP: Analytics.PurchaseLocation = Analytics.EPurchaseLocation.SHOPPOWERUPS; break;
                        case ItemType.ENERGY: Analytics.PurchaseLocation = Analytics.EPurchaseLocation.SHOPENERGY; break;
                        case ItemType.UPGRADE: Analytics.PurchaseLocation = Analytics.EPurchaseLocation.SHOPUPGRADES; break;
                        default: Analytics.PurchaseLocation = Analytics.EPurchaseLocation.UNKNOWN; break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Mirrors Purchase for the premium currency: it uses the cash cost, PurchasePremiumConfirmed
    /// as the callback, and the diamonds tab when the balance is short.
    /// </summary>
    public virtual void PurchasePremium() 
    {
        if (Item != null)
        {
            int cashCost = Item.StoreData.getPurchaseCosts(StoreData.CurrencyType.PURCHASE_PREMIUM)["cash"];

            if (myProfileManager.currentProfile.HasPCurrency((ulong)cashCost))
            {
                if (!myProfileManager.currentProfile.TutorialMode)
                {
                    Gui_ConfirmPurchaseWindow confirmWindow = GuiManager.current.getGui("confirm_purchase") as Gui_ConfirmPurchaseWindow;
                    if (confirmWindow != null)
                    {
                        Gui_ConfirmPurchaseWindow.PurchaseConfirmationEvent myDelegate = new Gui_ConfirmPurchaseWindow.PurchaseConfirmationEvent(this.PurchasePremiumConfirmed);
                        // The cost string here is "$ " plus the cash amount, passed through
                        // Localize like the credit version.
                        confirmWindow.Open(Localization.Localize(Item.name), Localization.Localize(Item.ToolTip), Localization.Localize("$ " + cashCost.ToString()), itemImage.atlas, itemImage.spriteName, myDelegate,"Confirm Purchase");
                    }
                }
                else
                {//don't bother asking in tutorial
                    PurchasePremiumConfirmed(true);
                }
            }
            else
            {
                Gui_CurrencyStoreWindow csw = (Gui_CurrencyStoreWindow)GuiManager.current.getGui("currency_store_window");
                csw.openToTab("diamonds");

                Analytics.PurchaseType = Analytics.EPurchaseType.BUYDIAMONDS;

                if (Item.name == "mat_blueprint")
                {
                    Analytics.PurchaseLocation = Analytics.EPurchaseLocation.BLUEPRINT;
                }
                else if (Store.id == "single_exhibit")
                {
                    Analytics.PurchaseLocation = Analytics.EPurchaseLocation.EXHIBITS;
                }
                else if (Store.id == "hintshop")
                {
                    Analytics.PurchaseLocation = Analytics.EPurchaseLocation.HINTMINISTORE;
                }
                else if (Store.id == "hobshop")
                {
                    Analytics.PurchaseLocation = Analytics.EPurchaseLocation.HOBPOWERUPS;
                }
                else
                {
                    switch (Item.ItemType)
                    {
                        case ItemType.MATERIAL: Analytics.PurchaseLocation = Analytics.EPurchaseLocation.SHOPMATERIALS; break;
                        case ItemType.POWERUP: Analytics.PurchaseLocation = Analytics.EPurchaseLocation.SHOPPOWERUPS; break;
                        case ItemType.ENERGY: Analytics.PurchaseLocation = Analytics.EPurchaseLocation.SHOPENERGY; break;
                        case ItemType.UPGRADE: Analytics.PurchaseLocation = Analytics.EPurchaseLocation.SHOPUPGRADES; break;
                        default: Analytics.PurchaseLocation = Analytics.EPurchaseLocation.UNKNOWN; break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A decline, or an item without an item class, makes no request; the purchase itself is
    /// handled by the item class.
    /// </summary>
    protected virtual void PurchaseConfirmed(bool confirmed)
    {
		if(confirmed && Item.ItemClass != null)
		{
	        Item.ItemClass.RequestPurchase(null);
		}

    }
    protected virtual void PurchasePremiumConfirmed(bool confirmed)
    {
		if(confirmed && Item.ItemClass != null)
		{
			Item.ItemClass.RequestPurchasePremium(null);
		}
    }

    /// <summary>
    /// Requests a gift post through the item class; items without one do nothing.
    /// </summary>
    public virtual void Publish()
    {
        if (Item != null && Item.ItemClass != null)
        {
            Item.ItemClass.RequestGift(null);
        }
    }

    /// <summary>
    /// Uses one unit only when the quantity is positive. When the owning store is a storage window,
    /// the registered "storage" window is told to refresh, and then item use and the UI interaction
    /// are logged.
    /// </summary>
    public virtual void UseItem()
    {
        if (Item != null)
        {
            if (Item.Quantity > 0)
            {
                Item.UsePowerup();
                if (Store is Gui_StorageWindow)
                {
                    Gui_StorageWindow storageWindow = (Gui_StorageWindow)GuiManager.current.getGui("storage");
                    storageWindow.UpdateStorage();
                }
                Analytics.ItemUsedEvent(Item, string.Empty);
                Analytics.uiInteractionEvent(gameObject.name, "useItem", GetType().ToString(), Store.gameObject.name);
            }
        }
    }
    /// <summary>
    /// Receives tooltip events; passing null to ShowText hides the tooltip.
    /// </summary>
    private void OnTooltip(bool show) 
    {
        if (show)
        {
            UICursorTooltip.ShowText(Localization.Localize(Item.ToolTip));
        }
        else
        {
            UICursorTooltip.ShowText(null);
        }
    }

    /// <summary>
    /// Reuses the confirm purchase window type, registered as "material_info", to show item details
    /// with an empty cost and no callback.
    /// </summary>
    public void info_clicked()
    {
        Gui_ConfirmPurchaseWindow confirmWindow = GuiManager.current.getGui("material_info") as Gui_ConfirmPurchaseWindow;
        if (confirmWindow != null)
        {
            confirmWindow.Open(Localization.Localize(Item.name), Localization.Localize(Item.ToolTip), String.Empty, itemImage.atlas, itemImage.spriteName, null,"Confirm Purchase");
        }
    }
}
