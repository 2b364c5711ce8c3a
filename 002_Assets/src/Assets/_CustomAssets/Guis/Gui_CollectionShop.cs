/*
 * A window for one exhibit. It shows the items the collection needs, its rank, its coin earnings
 * and the rewards for the next level, and it lets the player build or upgrade the exhibit, either
 * for free or by paying premium currency. UpdateCollection stores the collection id, looks up the
 * matching Collection object and shows or hides the earnings widgets. It then calls updateStore,
 * which picks the locked or unlocked layout, rebuilds the item grid, fills the unlock or rewards
 * panel, and ends with updateQuantities. Update reads the Collection object every frame to redraw
 * the coin counter. completeClicked and buyOutConfirmed change the profile and then rerun
 * updateStore, and each item row calls updateQuantities again after it changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gui_CollectionShop : GuiWindow, ItemWindow
{
	public UIButton completeButton;
	public UIButton closeButton;
	public UIButton lockedCloseButton;
	
	/// <summary>
	/// The collection id. It is set only in UpdateCollection, and every profile lookup in this
	/// window uses it.
	/// </summary>
	string m_currentCollection;
	/// <summary>
	/// The Collection that matches m_currentCollection, looked up in UpdateCollection.
	/// CollectClicked and the reward rows in updateStore use it without a null check, so
	/// UpdateCollection must run first.
	/// </summary>
	Collection m_currentCollectionObject;
	
	public UIRewardsPanel rewardsPanel;
	public UIGrid itemsGrid;
	public GameObject itemTemplate;
	public UISprite frame;
	public UILabel header;
	public UILabel unlockText;
	public UITexture exhibitImage;
	public UITexture unlockImage;
	public UILabel completeButtonLabel;
	public UILabel completeCostLabel;
	
	private Gui_Collections mCollectionWindow;
	
	private Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();
	
	/// <summary>
	/// Checks only the grid's direct children, matching on GameObject name. This works because
	/// PopulateItems names each row after its item. Returns null when nothing matches.
	/// </summary>
	GameObject ItemWindow.GetItem(string itemName)
	{
		// Get item 
		foreach(Transform child in itemsGrid.transform)
		{
			if(child.name == itemName)
				return child.gameObject;
		}
		
		return null;
	}
	
	public string CurrentCollection
	{
		get { return m_currentCollection; }
	}
	
	public UISprite closedSign;
	/// <summary>
	/// Locked shows the closed sign and the locked close button and hides the complete and close
	/// buttons; unlocked does the opposite. Any of these references may be unassigned, so each one
	/// is checked before use.
	/// </summary>
	void SetWindowLocked(bool isLocked)
	{
		if(closedSign != null)
			NGUITools.SetActive(closedSign.gameObject, isLocked);
		
		if(completeButton != null)
			NGUITools.SetActive(completeButton.gameObject, !isLocked);
		
		if(closeButton != null)
			NGUITools.SetActive(closeButton.gameObject, !isLocked);
		
		if(lockedCloseButton != null)
			NGUITools.SetActive(lockedCloseButton.gameObject, isLocked);
	}
	
	public UILabel coinsLabel;
	public UISprite coinsSymbol;
	public UIButton collectButton;
	public UILabel fullLabel;
	public UISprite fillBar;
	public UISprite rankBG;
	public UILabel rankLabel;
	
	/// <summary>
	/// Runs only once the exhibit is built (Level &gt; 0); collectionLevels is indexed by the
	/// current Level. Example: 1500 coins against a cap of 3000 shows "1,500/3,000", sets the fill
	/// to 0.5 and hides the full label. At 3000 the ratio reaches 1.0 and the full label appears.
	/// </summary>
	void Update()
	{
		if(m_currentCollectionObject != null && m_currentCollectionObject.Level > 0)
		{
			int coinValue = m_currentCollectionObject.getCurrentCoinValue();
			int coinCap = m_currentCollectionObject.collectionLevels[m_currentCollectionObject.Level].earning_cap;
			
			coinsLabel.text = coinValue.ToString("#,##0") + "/" + coinCap.ToString("#,##0");
			
			float pct = (float)coinValue/(float)coinCap;
			fillBar.fillAmount = pct; 
			if(pct >= 1.0f)
				fullLabel.alpha = 1.0f;
			else
				fullLabel.alpha = 0.0f;
		}
	}
	
	/// <summary>
	/// Fetched once, by name, in UpdateCollection; CollectClicked relies on it.
	/// </summary>
	Gui_CurrencyBar m_currencyBar;
	
	void CollectClicked()
	{
		// The coin source is pointed at the full label's object before Collect runs.
		m_currencyBar.SetCoinSource(fullLabel.gameObject);
		
		m_currentCollectionObject.Collect();
	}
	
	/// <summary>
	/// Does nothing when no collection id is set. Otherwise it clears the grid and adds one row for
	/// each required item whose store data lists this window's id; required items not listed for
	/// this store get no row.
	/// </summary>
	public void PopulateItems()
	{
		if(!string.IsNullOrEmpty(m_currentCollection))
		{
			NGUITools.SetActive(itemsGrid.gameObject, true);
	
			if(itemsGrid.transform.childCount>0)
			{
				GCTools.DestroyChildGameObjects(itemsGrid.transform);
			}
			
			// Grab our current collect
			ItemCollection currentCollection = myProfileManager.currentProfile.GetCollection(m_currentCollection);
			
			if(currentCollection!=null)
			{
				foreach(KeyValuePair<InventoryItem,int> pair in currentCollection.requiredItems)
				{
					if(pair.Key.StoreData.containsStore(this.id))
					{
						GameObject newGui = NGUITools.AddChild(itemsGrid.gameObject, itemTemplate);
						
						if(newGui!= null)
						{
							Gui_CollectionsTemplate scrollable  = newGui.GetComponent< Gui_CollectionsTemplate >();
							// The row receives its item and this window before setCollection.
							// setCollection's collectionUpdated reads Item and Store and calls
							// updateQuantities back on this window.
							scrollable.Initialize(pair.Key, this);
							scrollable.setCollection(m_currentCollection);
							
							// Necessary for the slot anchoring sequence to work right
							newGui.name = pair.Key.name; 
						}
						else Debug.Log("newGui is null!!");
					}
				} 
			}
				
			// Update the grid
			itemsGrid.Reposition();        
			
			// HACK: Overide repositioning... just don't like the animation
			UI_CenterChildren center = itemsGrid.GetComponent<UI_CenterChildren>();
			
			if(center!=null)
				center.repositionNow = true;
		}
	}
	
	/// <summary>
	/// Collection.GetCollection must return an object, because Level is read from it straight away.
	/// The same seven earnings widgets are shown when the exhibit is built and hidden when it is
	/// not.
	/// </summary>
	public void UpdateCollection(string collectionID)
	{
		m_currentCollection = collectionID;
		m_currentCollectionObject = Collection.GetCollection(m_currentCollection);
		
		if(m_currentCollectionObject.Level > 0)
		{
			NGUITools.SetActive(collectButton.gameObject, true);
			NGUITools.SetActive(coinsLabel.gameObject, true);
			NGUITools.SetActive(coinsSymbol.gameObject, true);
			NGUITools.SetActive(fillBar.gameObject, true);
			NGUITools.SetActive(rankLabel.gameObject, true);
			NGUITools.SetActive(rankBG.gameObject, true);
			NGUITools.SetActive(fullLabel.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(collectButton.gameObject, false);
			NGUITools.SetActive(coinsLabel.gameObject, false);
			NGUITools.SetActive(fillBar.gameObject, false);
			NGUITools.SetActive(rankLabel.gameObject, false);
			NGUITools.SetActive(rankBG.gameObject, false);
			NGUITools.SetActive(fullLabel.gameObject, false);
			NGUITools.SetActive(coinsSymbol.gameObject, false);
		}
		
		if(m_currencyBar == null)
			m_currencyBar = GuiManager.current.getGui("currency_bar") as Gui_CurrencyBar;
		
		updateStore();
	}
	
	/// <summary>
	/// Two lookups are in play: the profile's ItemCollection gives the player's state, and
	/// m_currentCollectionObject gives the level table. A collection that cannot be purchased hides
	/// the grid and locks the window instead of rebuilding the rows.
	/// </summary>
	protected void updateStore()
	{
		ItemCollection currentCollectionObject = myProfileManager.currentProfile.GetCollection(m_currentCollection);

		if(myProfileManager.currentProfile.IsCollectionPurchaseable(m_currentCollection))
		{
			SetWindowLocked(false);
			PopulateItems();
		}
		else
		{
			NGUITools.SetActive(itemsGrid.gameObject, false);
			SetWindowLocked(true);
		}
		
		// At level 0, an episode record for the collection's EpisodeName swaps the rewards panel
		// for an unlock panel showing that episode's name and image. With no such record, the
		// rewards panel stays visible.
		if(currentCollectionObject.CollectionLevel == 0)
		{
			EpisodeData episodeData = EpisodeManager.GetEpisodeData(currentCollectionObject.EpisodeName);
			
			if(episodeData != null)
			{
				unlockText.text = "" + Localization.Localize("ui_single_exhibit_unlock") + " " + Localization.Localize(currentCollectionObject.EpisodeName);
				unlockImage.mainTexture = TextureManager.loadTexture("data/images/"+episodeData.Image);
				NGUITools.SetActive(unlockImage.transform.parent.gameObject, true);
				NGUITools.SetActive(rewardsPanel.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(unlockImage.transform.parent.gameObject, false);
				NGUITools.SetActive(rewardsPanel.gameObject, true);
			}
		}
		else
		{
			NGUITools.SetActive(unlockImage.transform.parent.gameObject, false);
			NGUITools.SetActive(rewardsPanel.gameObject, true);
			
	    // Rewards are refreshed only when a BuildDrop id is set. Until max level, two extra rows
	    // for the next level are added to the loot.
	    if(currentCollectionObject.BuildDrop!=string.Empty)
	    {
	    	List<UIRewardsPanel.Reward> extraRewards = new List<UIRewardsPanel.Reward>();
	    	var loot = Service.get<Service_Loot>().GetLootResult(currentCollectionObject.BuildDrop);
	
	    	if(!m_currentCollectionObject.IsMaxLevel)
	    	{
					// Coin cap
					UIRewardsPanel.Reward reward = new UIRewardsPanel.Reward();
	    		reward.name = "ui_single_exhibit_coincap";
	    		reward.textureId = "coins_6";
	    		reward.count = m_currentCollectionObject.collectionLevels[m_currentCollectionObject.Level + 1].earning_cap.ToString("###,###");
	    		reward.prefix = string.Empty;
	    		extraRewards.Add(reward);
					
	    		// Coins per Hour
					UIRewardsPanel.Reward reward2 = new UIRewardsPanel.Reward();
					reward2.name = "ui_single_exhibit_coinsperhour";
					reward2.textureId = "coin_icon_l";
					
					// The next level's cap divided by its timer, times 3600, with the timer
					// treated as seconds. Example: a cap of 1200 and a timer of 1800 give 1200 /
					// 1800 × 3600 = 2400 coins per hour.
					int currentRate = Mathf.RoundToInt((float) m_currentCollectionObject.collectionLevels[m_currentCollectionObject.Level + 1].earning_cap / (float) m_currentCollectionObject.collectionLevels[m_currentCollectionObject.Level + 1].timer * 3600.0f);
					reward2.count = currentRate.ToString("#,###");
					reward2.prefix = string.Empty;
	    		extraRewards.Add(reward2);
				}
				rewardsPanel.UpdateRewards(loot, extraRewards);
			}
			
		}
		
		exhibitImage.mainTexture = TextureManager.loadTexture("data/images/"+"Interface/Unlocks/" + currentCollectionObject.textureID);
		
		header.text = Localization.Localize(m_currentCollection);
		
		updateQuantities();
	}
	
	/// <summary>
	/// The tint follows integer division of TotalLevels. With 6 levels, levels 1–2 get (0.7, 0.5,
	/// 0), levels 3–5 get white and level 6 or above gets (1, 1, 0). With 5 levels the halfway
	/// point is 2, so only level 1 gets the first tint. Level 0 uses the first tint and leaves
	/// rankLabel unchanged.
	/// </summary>
	public void updateQuantities()
	{
		// Pull the collection with the current file name
		ItemCollection currentCollectionObject = myProfileManager.currentProfile.GetCollection(m_currentCollection);
		
		if(currentCollectionObject != null) {
			
			if(currentCollectionObject.CollectionLevel > 0)
			{
				if(currentCollectionObject.CollectionLevel < currentCollectionObject.TotalLevels/2) {
					frame.color = new Color(0.7f,0.5f,0.0f);
					rankBG.color = new Color(0.7f,0.5f,0.0f);
				}
				else if(currentCollectionObject.CollectionLevel < currentCollectionObject.TotalLevels) {
					frame.color = Color.white;
					rankBG.color = Color.white;
				}
				else {
					frame.color = new Color(1,1,0);
					rankBG.color = new Color(1,1,0);
				}
				rankLabel.text = currentCollectionObject.CollectionLevel.ToString();
			}
			else
				frame.color = rankBG.color = new Color(0.7f,0.5f,0.0f);
			
			// Check completion here
			if(myProfileManager.currentProfile.IsCollectionPurchaseable(m_currentCollection))
			{
				SetWindowLocked(false);
				
				// Can we buildout?
				if(myProfileManager.currentProfile.IsCollectionCompletable(m_currentCollection))
				{
					if(currentCollectionObject.CollectionLevel==0)
						completeButtonLabel.text = Localization.Localize("ui_single_exhibit_build");
					else
						completeButtonLabel.text = Localization.Localize("ui_single_exhibit_upgrade");
					
					completeCostLabel.text = "0";
					completeButton.isEnabled = true;
				}
				else
				{
					if(currentCollectionObject.CollectionLevel==0)
						completeButtonLabel.text = Localization.Localize("ui_single_exhibit_buildnow");
					else
						completeButtonLabel.text = Localization.Localize("ui_single_exhibit_upgradenow");
					
					completeCostLabel.text = myProfileManager.currentProfile.GetCollectionCompleteCost(m_currentCollection).ToString();
					completeButton.isEnabled = true;
				}
			}
			else
			{
				SetWindowLocked(true);
				
				completeButtonLabel.text = Localization.Localize("ui_single_exhibit_locked");
				completeButton.isEnabled = false;
			}
		}
	}
	
	/// <summary>
	/// If the collection can be completed, the level is granted free and the window refreshes.
	/// Otherwise the buyout cost is checked against premium currency. With enough currency, a
	/// confirmation dialog opens and reports back to buyOutConfirmed; without it, the diamonds tab
	/// of the currency store opens and the purchase type and location are recorded for analytics.
	/// </summary>
	public void completeClicked()
	{
		ItemCollection currentCollectionObject = myProfileManager.currentProfile.GetCollection(m_currentCollection);
		
		if(currentCollectionObject.IsCollectionCompletable()) {
			// Free level
			myProfileManager.currentProfile.CompleteCollection(m_currentCollection, false);
		
			updateStore();
		}
		else {
			int collectionCost = myProfileManager.currentProfile.GetCollectionCompleteCost(m_currentCollection);
			if(myProfileManager.currentProfile.HasPCurrency((ulong)collectionCost)) {
				Gui_ConfirmPurchaseWindow confirmBox = GuiManager.current.getGui("confirm_purchase") as Gui_ConfirmPurchaseWindow;
				if(confirmBox!=null) {
					// Delegate
					Gui_ConfirmPurchaseWindow.PurchaseConfirmationEvent confirmAction = new Gui_ConfirmPurchaseWindow.PurchaseConfirmationEvent(buyOutConfirmed);
				
					confirmBox.Open(Localization.Localize(currentCollectionObject.collectionName),
						Localization.Localize("ui_buyout_collection"), Localization.Localize("$ " + collectionCost.ToString()), 
						TextureManager.loadTexture("data/images/" + "Interface/Unlocks/" + currentCollectionObject.textureID), confirmAction, "Confirm Purchase");
				}
			}
			else {
				Gui_CurrencyStoreWindow store = GuiManager.current.getGui("currency_store_window") as Gui_CurrencyStoreWindow;
				store.openToTab("diamonds");
				
				Analytics.PurchaseType = Analytics.EPurchaseType.BUYDIAMONDS;
				Analytics.PurchaseLocation = Analytics.EPurchaseLocation.EXHIBITS;
			}
		}
	}
	
	/// <summary>
	/// Acts only when the dialog was confirmed and BuyOutCollection returns true. The cost is read
	/// before CompleteCollection, and that same value is logged and added to the
	/// "tab_diamonds_materials_all" counter.
	/// </summary>
	void buyOutConfirmed(bool confirmed) {

		if(confirmed && myProfileManager.currentProfile.BuyOutCollection(m_currentCollection, this)) 
		{
			int cost = myProfileManager.currentProfile.GetCollectionCompleteCost(m_currentCollection);
			
			ItemCollection currentCollectionObject = myProfileManager.currentProfile.GetCollection(m_currentCollection);
			
			myProfileManager.currentProfile.CompleteCollection(m_currentCollection, true);
			
			if(currentCollectionObject.CollectionLevel == 0)
				Analytics.AddPurchaseItemEvent("diamonds", Analytics.BuildEventString(currentCollectionObject.collectionName, currentCollectionObject.CollectionLevel.ToString()), "buildnow", cost, "buildnow");
			else
				Analytics.AddPurchaseItemEvent("diamonds", Analytics.BuildEventString(currentCollectionObject.collectionName, currentCollectionObject.CollectionLevel.ToString()), "upgradenow", cost, "upgradenow");
			
			myProfileManager.currentProfile.incrementVar("tab_diamonds_materials_all", cost);
			
			updateStore();
		}
	}
	
	/// <summary>
	/// The collections list refreshes its ranks before this window fades out. The fade calls
	/// fade_complete when it ends, and that releases exclusivity, raises OnClose and deactivates
	/// the window.
	/// </summary>
	public void closeMenu()
	{
		// Refresh the collections window
		if(mCollectionWindow == null)
			mCollectionWindow = GuiManager.current.getGui("collections_window") as Gui_Collections;
		
		if(mCollectionWindow!=null)
			mCollectionWindow.UpdateCollections();
		
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_out"), SoundType.EFFECT);
		GCTools.playTweens(gameObject, 0, false, false, gameObject, "fade_complete");
		UIDarkener.Instance.Hide(gameObject);
	}
	
	public void fade_complete()
	{		
		exclusivity.drop(this);
		if(OnClose!=null)
			OnClose(this);
		NGUITools.SetActive(gameObject, false);
	}
			
	/// <summary>
	/// Only shows the window and does not load any content. Gui_Collections.OpenToCollection calls
	/// UpdateCollection right after this.
	/// </summary>
	internal void openMenu()
	{
		exclusivity.request(this);
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
		NGUITools.SetActive(gameObject, true);
		GCTools.playTweens(gameObject, 0, true, false, null, string.Empty);
		UIDarkener.Instance.Show(gameObject,0.0f);
	}
	
	public override void Open()
	{
		openMenu();
	}
	
	public override void Close()
	{
		closeMenu();
	}
	
	/// <summary>
	/// Parameters are ignored.
	/// </summary>
	public override void Enqueue(Dictionary<string, string> parameters)
	{
	}
	
}
