/*
 * Keeps the player's item list and the premium store catalogue, both loaded from the inventory XML
 * when an Inventory is built. Most status changes set an ItemStatus, save the item with
 * Main.SetItem, toggle its linked objective and raise the list or single-item delegates that
 * listeners subscribe to. SortItemFromServer applies server-reported status and raises events
 * without a Main.SetItem call. An item can belong to a cache: grabbing it raises the cache's
 * count, and the first piece puts the cache itself in hand. Nested types hold store offers, whose
 * optional expiry can make one the profile's current promo, and localized currency data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An item that counts collected pieces up to max, read from the node's max attribute; count starts
/// at zero and is raised by Inventory.itemGrabbed.
/// </summary>
public class InventoryCache : InventoryItem
{
    public int max;
    public int count;

    public InventoryCache(GCXmlNode node) : base(node)
    {
        this.max = GCTools.stringToInt(node.getAttribute("max"));
    }

    /// <summary>
    /// Adds a name_count entry after the base data; Dictionary.Add throws if that key is already
    /// present.
    /// </summary>
    public override void getRawData(ref Dictionary<string, int> dataList)
    {
        base.getRawData(ref dataList);
        dataList.Add(name + "_count", count);
    }
}

public class Inventory {
	public List<InventoryItem> items;
    public List<PremiumPurchase> premiumpurchases = new List<PremiumPurchase>();

	public Inventory() 
    {
		// Caches are added before plain items, so when a cache and an item share a name,
		// getItemByName returns the cache.
		items = new List<InventoryItem>();

		XmlFile f = new XmlFile("data/xml/inventory");
		// If the file fails to load, both lists stay empty and only an error is logged.
		if (f.status) {
			foreach (GCXmlNode node in f.root.getChildren("itemcache")) {
				this.items.Add(new InventoryCache(node));
			}
			foreach (GCXmlNode node in f.root.getChildren("item")) {
				this.items.Add(new InventoryItem(node));
			}
            foreach (GCXmlNode node in f.root.getChildren("list"))
            {
                // Each premium child holds its fields as sub-elements with a value attribute; a
                // missing field is logged and keeps the default set in PremiumPurchase.
                if (node.getAttribute("type") == "premium"){
                    foreach(GCXmlNode premiumNode in node.getChildren("premium")) {
                        PremiumPurchase newPurchase = new PremiumPurchase();
                        
                        if (premiumNode.hasChild("id")) {
                            newPurchase.id = premiumNode.getChild("id").getAttribute("value");
                        } else {
                            Debug.Log("Missing an id from a premium purchase node!");
                        }
                        if (premiumNode.hasChild("description")) {
                            newPurchase.description = premiumNode.getChild("description").getAttribute("value");
                        } else {
                            Debug.Log("Missing a description from a premium purchase node!");
                        }
                        if (premiumNode.hasChild("quantity")) {
                            newPurchase.quantity = GCTools.stringToInt(premiumNode.getChild("quantity").getAttribute("value"));
                        } else {
                            Debug.Log("Missing a quantity from a premium purchase node!");
                        }
                        if (premiumNode.hasChild("bonus")) {
                            newPurchase.bonus = GCTools.stringToInt(premiumNode.getChild("bonus").getAttribute("value"));
                        } else {
                            Debug.Log("Missing a bonus from a premium purchase node!");
                        }
                        if (premiumNode.hasChild("credits")) {
                            newPurchase.credits = GCTools.stringToInt(premiumNode.getChild("credits").getAttribute("value"));
                        } else {
                            Debug.Log("Missing a credits from a premium purchase node!");
                        }
                        if (premiumNode.hasChild("saleItem")) {
                            newPurchase.saleItem = premiumNode.getChild("saleItem").getAttribute("value");
                        }
                        if (premiumNode.hasChild("replace")) {
                            newPurchase.replace = premiumNode.getChild("replace").getAttribute("value");
                        }
                        if(premiumNode.hasChild("conversion")){
                            // 0.1 is the fallback passed to stringToFloat, matching the field's
                            // default.
                            newPurchase.conversion = GCTools.stringToFloat(premiumNode.getChild("conversion").getAttribute("value"),0.1f);
                        } else {
                            Debug.Log("Missing a credits from a premium purchase node!");
                        }
                        if (premiumNode.hasChild("item_link_id")) {
                            newPurchase.item_link_id = premiumNode.getChild("item_link_id").getAttribute("value");
                        } else {
                            Debug.Log("Missing an item_link_id from a premium purchase node!");
                        }
                        if (premiumNode.hasChild("image")) {
                          newPurchase.imageID = premiumNode.getChild("image").getAttribute("value");
                        } else {
                          Debug.Log("Missing a texture_id from a premium purchase node!");
                        }
                        if (premiumNode.hasChild("sale")) {
                            newPurchase.saleString = premiumNode.getChild("sale").getAttribute("string", string.Empty);
                        }
                        if (premiumNode.hasChild("promo"))
                        {
                            newPurchase.promoString = premiumNode.getChild("promo").getAttribute("string", string.Empty);
                        }
                        if (premiumNode.hasChild("tab")) {
                            newPurchase.tab = premiumNode.getChild("tab").getAttribute("value");
                        } else {
                            Debug.Log("Missing a tab from a premium purchase node!");
                        }
                        if (premiumNode.hasChild("tier"))
                        {
                            newPurchase.tier = premiumNode.getChild("tier").getAttribute("value");
                        } 
                        else 
                        {
                            Debug.Log("Missing a tier from a premium purchase node!");
                        }
                        if (premiumNode.hasChild("appstore_id")) {
                            newPurchase.appStoreID = premiumNode.getChild("appstore_id").getAttribute("value");
                        } else {
                             Debug.Log("Missing an appstore id from a premium purchase node!");
                        }
                        if (premiumNode.hasChild("storeGroup"))
                        {
                            newPurchase.storeGroup = premiumNode.getChild("storeGroup").getAttribute("value");
                        }
                        // An expires flag sets the expiry to the local time at load, and through
                        // SetExpiry the offer may become the profile's current promo.
                        if(premiumNode.hasChild("expires") && GCTools.stringToBool(premiumNode.getChild("expires").getAttribute("value"))){
                            newPurchase.SetExpiry(System.DateTime.Now);
                        }
                        this.premiumpurchases.Add(newPurchase);
                    }
                }
            }
        } else {
            Debug.LogError("Couldn't open inventory.xml");
        }
    }
    
    public int Count {
        get {
            return this.items.Count;
        }
    }

    /// <summary>
    /// Applies a status reported by the server through InitializeStatus and fires the matching
    /// events. NOT_YET_FOUND is reported through onNewItemsFound and NO_LONGER_NEEDED through
    /// onItemLost. Statuses not listed do nothing.
    /// </summary>
    public void SortItemFromServer(InventoryItem item, ItemStatus iS) {
        List<InventoryItem> foundItem;
        List<InventoryItem> itemNotNeeded;
        List<InventoryItem> itemToBeFound;
        switch (iS) {
            case ItemStatus.IN_HAND:
                item.InitializeStatus(ItemStatus.IN_HAND);
                foundItem = new List<InventoryItem>();
                foundItem.Add(item);
                // The delegates are null until something subscribes, hence the check before each
                // invocation.
                if (this.onNewItemsFound != null) {
                    this.onNewItemsFound(foundItem);
                }
                if (this.onNewItemsInHand != null) {
                    this.onNewItemsInHand(foundItem);
                }
                break;
            case ItemStatus.NOT_YET_FOUND:
                item.InitializeStatus(ItemStatus.NOT_YET_FOUND);
                // Only items linked to an objective touch the profile's objectives.
                if (item.objectiveName != string.Empty) {
                    myProfileManager.currentProfile.objectives.disable(item.objectiveName);
                }
                itemNotNeeded = new List<InventoryItem>();
                itemNotNeeded.Add(item);
                if (this.onNewItemsFound != null) {
                    this.onNewItemsFound(itemNotNeeded);
                }
                break;
            case ItemStatus.NO_LONGER_NEEDED:
                item.InitializeStatus(ItemStatus.NO_LONGER_NEEDED);
                if (this.onItemLost != null) {
                    this.onItemLost(item);
                }
                break;
            case ItemStatus.TO_BE_FOUND:
                item.InitializeStatus(ItemStatus.TO_BE_FOUND);
                if (item.objectiveName != string.Empty) {
                    myProfileManager.currentProfile.objectives.activate(item.objectiveName);
                }
                itemToBeFound = new List<InventoryItem>();
                itemToBeFound.Add(item);
                if (this.onNewItemsToFind != null) {
                    this.onNewItemsToFind(itemToBeFound);
                }
                break;
        }
    }

    public List<InventoryItem> getItemsByStatus(ItemStatus testStatus) {
        List<InventoryItem> templist = new List<InventoryItem>();
        foreach (InventoryItem item in this.items) {
            if (item.Status == testStatus) {
                templist.Add(item);
            }
        }
        return templist;
    }
    
    /// <summary>
    /// Linear search by name; an unknown name returns null, with a log line only in the editor.
    /// </summary>
    public InventoryItem getItemByName(string name) {
        foreach (InventoryItem item in this.items) {
            if (item.name == name) { return item; }
        }
        if (Application.isEditor) {
            Debug.Log("InventoryItem '" + name + "' not found");
        }
        return null;
    }
    
    public PremiumPurchase getPremiumPurchaseByID(string id) {
        foreach (PremiumPurchase item in this.premiumpurchases){
            if (item.id == id) { return item; }
        }
        return null;
    }
    
    public List<InventoryItem> getPurchasable() {
        List<InventoryItem> buyitems = new List<InventoryItem>();
        foreach (InventoryItem item in this.items) {
            if (item.Purchasable) {
                buyitems.Add(item);
            }
        }
        return buyitems;
    }
    
    /// <summary>
    /// An item counts as unlockable when its UnlockLevel is above zero.
    /// </summary>
    public List<InventoryItem> getUnlockable() {
        List<InventoryItem> unlockableItems = new List<InventoryItem>();
        foreach (InventoryItem item in this.items) {
            if (item.UnlockLevel > 0) {
                unlockableItems.Add(item);
            }
        }
        return unlockableItems;
    }
    
    /// <summary>
    /// Sets, saves and activates objectives item by item, then raises a single onNewItemsToFind
    /// with the whole list.
    /// </summary>
    public void newItemsToFind(List<InventoryItem> list) {
        foreach (InventoryItem item in list) {
            item.Status = ItemStatus.TO_BE_FOUND;
            Main.SetItem(item);
            if (item.objectiveName != string.Empty) {
                myProfileManager.currentProfile.objectives.activate(item.objectiveName);
            }
        }
        if (this.onNewItemsToFind != null) { this.onNewItemsToFind(list); }
    }
    
    public void clearItemToFind(string id) {
        // The id must name an existing item, as the result is used without a null check. The item
        // returns to NOT_YET_FOUND, its objective is disabled, and listeners hear of it through
        // onNewItemsFound.
        InventoryItem ii = this.getItemByName(id);
        ii.Status = ItemStatus.NOT_YET_FOUND;
        Main.SetItem(ii);
        if (ii.objectiveName != string.Empty) {
            myProfileManager.currentProfile.objectives.disable(ii.objectiveName);
        }
        List<InventoryItem> foundItem = new List<InventoryItem>();
        foundItem.Add(ii);
        if (this.onNewItemsFound != null) { this.onNewItemsFound(foundItem); }
    }
    
    public bool verifyItemWillBeGrabbed(string id) {
        InventoryItem ii = this.getItemByName(id);
        // True only when the item exists and is currently TO_BE_FOUND.
        if (ii != null && (ii.Status == ItemStatus.TO_BE_FOUND)) {
            return true;
        } else {
            return false;
        }
    }
    
    public bool itemGrabbed(string id) {
        // Grabs with status checking requested and the item put into the hand.
        return this.itemGrabbed(id, true, false);
    }
    
    public bool itemGrabbed(string id, bool checkStatus, bool doNotPocket) {
        InventoryItem ii = this.getItemByName(id);
        if (ii == null) {
            Debug.LogWarning("Item '" + id + "' does not exist in Inventory List.");
            return false;
        }
        // An item already in hand is rejected unless it is purchaseable or a material, since those
        // may be gained repeatedly.
        if (ii.Status == ItemStatus.IN_HAND && !ii.IsPurchaseable && !ii.IsMaterial) {
            return false;
        }
        if (ii.cacheID == string.Empty) // Doesn't belong to a cache
        {
            // doNotPocket marks the item done without putting it in hand, so only onNewItemsFound
            // fires.
            if (doNotPocket)
            {
                ii.Status = ItemStatus.NO_LONGER_NEEDED;
                List<InventoryItem> foundItemCache = new List<InventoryItem>();
                foundItemCache.Add(ii);
                if (this.onNewItemsFound != null)
                {
                    this.onNewItemsFound(foundItemCache);
                }
                Main.SetItem(ii);
                return true;
            }
            else
            {
                ii.Status = ItemStatus.IN_HAND;
                List<InventoryItem> foundItem = new List<InventoryItem>();
                foundItem.Add(ii);
                if (this.onNewItemsFound != null)
                {
                    this.onNewItemsFound(foundItem);
                }
                if (this.onNewItemsInHand != null)
                {
                    this.onNewItemsInHand(foundItem);
                }
                Main.SetItem(ii);
                return true;
            }
        } else { // part of a cache
            InventoryCache ic = this.getCacheItem(ii.cacheID);
            if (ic == null) { // Error checking
                Debug.LogWarning("Cache \"" + ii.cacheID + "\" does not exist for item \"" + id + "\"");
                return false;
            }
            // The count stops at max. Example with max 3: the first piece takes count from 0 to 1
            // and puts the cache in hand. The second and third pieces raise it to 2 and 3 and
            // announce the piece, and a fourth leaves it at 3. With max 1, every later grab stays
            // at 1 and announces the cache again.
            if (ic.max > ic.count) {
                ic.count += 1;
            }
            // The piece itself is finished either way, since it is absorbed into the cache.
            ii.Status = ItemStatus.NO_LONGER_NEEDED;
            Main.SetItem(ii);
            List<InventoryItem> foundItem = new List<InventoryItem>();
            foundItem.Add(ii);
            if (this.onNewItemsFound != null) { this.onNewItemsFound(foundItem); }
            if (ic.count == 1) {
                ic.Status = ItemStatus.IN_HAND;
                List<InventoryItem> inHandItem = new List<InventoryItem>();
                inHandItem.Add(ic);
                if (this.onNewItemsInHand != null) {
                    this.onNewItemsInHand(inHandItem);
                }
            } else {
                List<InventoryItem> inHandItem = new List<InventoryItem>();
                inHandItem.Add(ii);
                if (this.onNewItemsInHand != null) {
                    this.onNewItemsInHand(inHandItem);
                }
            }
            // The cache is saved after the piece so its new count and status are stored too.
            Main.SetItem(ic);
            return true;
        }
    }
    
    internal void AddMaterial(InventoryItem ii)
    {
        // itemGrabbed saves the item itself on success, so SetItem is called here only when the
        // grab returns false or the item's tab is "none".
        ii.AddMaterial();
        if (ii.InventoryTab != "none") {
            if (!this.itemGrabbed(ii.name, false, false)) {
                Main.SetItem(ii);
            }
        } else {
            Main.SetItem(ii);
        }    
    }
    
    internal void AddPowerup(Powerup pu)
    {
        // Finds the first item whose ItemClass has exactly the powerup's runtime type and whose
        // name equals its ID, handles it as AddMaterial does, and stops. With no match nothing
        // changes.
        foreach (InventoryItem item in this.items)
        {
            if (item.ItemClass != null) {
                if (item.ItemClass.GetType() == pu.GetType()) {
                    if (pu.ID == item.name) {
                        item.AddPowerup();
                        if (item.InventoryTab != "none") {
                            if (!this.itemGrabbed(item.name, false, false)) {
                                Main.SetItem(item);
                            }
                        } else {
                            Main.SetItem(item);
                        }
                        return;   
                    }
                }
            }
        }
    }
    
    internal void SetNumUses(string id, int numUses) {
        InventoryItem ii = this.getItemByName(id);
        if (ii != null) {
            // Only items that are neither materials nor purchaseable take a use count; unknown ids
            // are ignored.
            if (!ii.IsMaterial && !ii.IsPurchaseable) {
                ii.Quantity = numUses;
                Main.SetItem(ii);
            }
        }    
    }
    
    /// <summary>
    /// Looks only at InventoryCache entries, matching on name.
    /// </summary>
    internal InventoryCache getCacheItem(string id) {
        foreach (InventoryItem item in this.items) {
            if (item is InventoryCache) {
                if (((InventoryCache) item).name == id) {
                    return (InventoryCache) item;
                }
            }
        }
        return null;
    }

    internal void itemClicked(InventoryItem item) {
            if (this.onItemClicked != null) {
                this.onItemClicked(item);
            }
    }
    
    /// <summary>
    /// Listeners assign or add to these public delegate fields; a list event carries the affected
    /// items even when there is just one.
    /// </summary>
    public delegate void itemListEvent(List<InventoryItem> list);
    public delegate void itemEvent(InventoryItem item);
    
    public itemListEvent onNewItemsToFind;
    public itemListEvent onNewItemsFound;
    public itemListEvent onNewItemsInHand;
    public itemEvent onItemLost;
    public itemEvent onItemClicked;
    
    internal void drop(InventoryItem item) {
        if (item == null) return; // Hopefully doesn't mask any strangeness
        // A pending item goes back to NOT_YET_FOUND through clearItemToFind; any other item
        // becomes NO_LONGER_NEEDED and is reported through onItemLost.
        if (item.Status == ItemStatus.TO_BE_FOUND) {
            this.clearItemToFind(item.name);
        } else {
            item.Status = ItemStatus.NO_LONGER_NEEDED;
            Main.SetItem(item);
            if (this.onItemLost != null) { this.onItemLost(item); }
        }
    }
    
    internal void drop(string itemID) {
        // An unknown id yields null, which the other overload ignores.
        InventoryItem item = this.getItemByName(itemID);
        this.drop(item);
    }

    /// <summary>
    /// A store offer parsed from a premium node; the defaults below stay for any field the node
    /// leaves out.
    /// </summary>
    public class PremiumPurchase {
        public string id = String.Empty;
        public string description = String.Empty;
        public int quantity = 0;
        public int bonus = 0;
        public int credits = 0;
        public string saleItem = String.Empty;
        public string replace = String.Empty;
        public string item_link_id = String.Empty;
        public string imageID = String.Empty;
        public string saleString = String.Empty;
        public string promoString = String.Empty;
        public string tab = String.Empty;
        public string tier = String.Empty;
        public string appStoreID = String.Empty;
        public string template = "shop_item_template";
        public float conversion = 0.1f;
        public string storeGroup = "StoreA";
        private bool expires = false;
        private DateTime expiry = DateTime.Now;
        public PremiumPurchase() { }

        public bool Expires
        {
            get{ return expires; }
        }

        public int totalQuantity
        {
            // Example: a quantity of 100 with a bonus of 20 gives 120.
            get { return quantity + bonus; }
        }

        /// <summary>
        /// Formats the time left as minutes:seconds, with a leading hour part only when Hours is
        /// above zero. Example: 1h 5m 9s gives "1:05:09" and 4m 3s gives "04:03"; an expired offer
        /// gives "00:00".
        /// </summary>
        public string TimeRemaining
        {
            get{
                if(!this.IsExpired)
                {
                    TimeSpan rem = expiry.Subtract(DateTime.Now);
                    string remainingTime = string.Empty;
                    if(rem.Hours > 0)
                    {
                        remainingTime = rem.Hours+":";
                    }
                    remainingTime += rem.Minutes.ToString("00")+":"+rem.Seconds.ToString("00");
                    return remainingTime;
                }
                return "00:00";
            }
        }

        public DateTime ExpiryDate{
            get{ return expiry; }
        }

        public bool IsExpired
        {
            get{
                // Only an offer marked as expiring can be expired, once its expiry time is
                // reached.
                if(expires && expiry <= DateTime.Now)
                {
                    return true;
                }
                return false;
            }
        }

        public void SetExpiry(DateTime expiryDate)
        {
            this.expiry = expiryDate;
            expires = true;
            // The offer becomes the profile's current promo when a profile exists and the current
            // promo is missing, expired or ends no earlier than this one, so the soonest-ending
            // live offer is kept.
            if(myProfileManager.currentProfile != null && 
                (myProfileManager.currentProfile.currentPromo == null || 
                 myProfileManager.currentProfile.currentPromo.IsExpired ||
                 myProfileManager.currentProfile.currentPromo.expiry >= this.expiry))
            {
                myProfileManager.currentProfile.currentPromo = this;
            }
        }
        
        /// <summary>
        /// Starts a Google Play purchase by appStoreID when the store wrapper is ready. Otherwise
        /// it shows a connection error and fades out the purchase_loader blocker if that GUI
        /// exists.
        /// </summary>
        public virtual void RequestPurchase(Gui sender) {
            if (GooglePlayStoreWrapper.isInited) {
                Analytics.clickedPurchaseButton = true;
                GooglePlayStoreWrapper.purchase(this.appStoreID);
            } else {
                AN_PoupsProxy.showMessage("Connection Error", "There was a problem communicating with the Google Play Store. Please check your internet connection and try again.");
                Gui_ActivityBlocker gab = GuiManager.current.getGui("purchase_loader") as Gui_ActivityBlocker;
                if (gab != null) {
                    gab.FadeOut();
                }
            }
        }
    }

    /// <summary>
    /// Currency display settings, defaulting to a rate of 1, "$", "USD" and cents shown.
    /// </summary>
    public class CurrencyData
    {
        public float ConversionRate = 1f;
        public string CurrencySymbol = "$";
        public string CurrencyString = "USD";
        public bool SupportsCents = true;
        public CurrencyData(float conversionRate, string currencyString)
        {
            XmlFile localizationFile = new XmlFile("data/xml/localization");
            if(localizationFile.status)
            {
                foreach(GCXmlNode list in localizationFile.root.getChildren("list"))
                {
                    if(list.getAttribute("id") == "currencies")
                    {
                        foreach(GCXmlNode node in list.getChildren("currency"))
                        {
                            // The fields change only for a currency found in the localization
                            // list; otherwise the conversionRate argument is ignored and the
                            // defaults stay. A missing cents attribute counts as true.
                            if(node.getAttribute("id") == currencyString)
                            {
                                this.CurrencySymbol = node.text;
                                this.ConversionRate = conversionRate;
                                this.CurrencyString = currencyString;
                                if(!GCTools.stringToBool(node.getAttribute("cents"),true))
                                {
                                    this.SupportsCents = false;
                                }
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
