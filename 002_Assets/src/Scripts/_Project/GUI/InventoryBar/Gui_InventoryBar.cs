using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bottom bar with an inventory tab and a friends tab. Instance is only assigned once a profile
/// exists in LocalStart, so it stays null until then.
/// </summary>
public class Gui_InventoryBar : Gui
{
	public static Gui_InventoryBar Instance;
	
	public enum DisplayState
	{
		FRIENDS = 0,
		INVENTORY = 1
	}
	
	private bool isHidden = false;
	
	public GameObject MainBar;
	public UICheckbox ToggleButton;
	
	public UISprite pendulumGraphic;
	
	private InventoryItem m_pendulum;
	private InventoryItem m_questHints;
	/// <summary>
	/// Static, so the chosen tab outlives this component and is shared with anything reading
	/// GetCurrentDisplayState.
	/// </summary>
	private static DisplayState displayState = DisplayState.INVENTORY;
	
	public UIInventoryPanel inventoryBar;
	public UIInventoryPanel friendBar;
	public UILabel ItemLabel;
	public UIButton episodehintButton;
	public UILabel episodehintLabel;
	public UIButton exitMemoryButton;
	public UIButton mapButton;
	
	public GameObject itemTemplate;
	public GameObject blueprintTemplate;
	public GameObject friendTemplate;
	
	private List<GameObject> inventoryItems = new List<GameObject>();
	private List<GameObject> friendItems = new List<GameObject>();
	
	// Screens
	private Gui_MapScreen mapScreen;
	private Gui_Collections collectionScreen;
	private Gui_ShopWindow storeScreen;
	private Gui_StorageWindow storageScreen;
	
	private int m_itemsSpawned = 0;
	
	private float m_hideDelay = 0;
	private float m_hideSpeed = 0.5f;
	
	public static Gui_InventoryBar.DisplayState GetCurrentDisplayState { get { return displayState; } }
	
	private bool m_canToggle = true;
	
	/// <summary>
	/// Lazily fetched from the current profile. This needs a loaded profile on first read and stays
	/// null if the profile has no "obj_pendulum".
	/// </summary>
	public InventoryItem thePendulum
	{
		get
		{
			if(m_pendulum == null)
			{
				m_pendulum = myProfileManager.currentProfile.getItem("obj_pendulum");
			}
			return m_pendulum;
		}
		set
		{
			m_pendulum = value;
		}
	}
	
	public InventoryItem questHints
	{
		get
		{
			if(m_questHints == null)
			{
				m_questHints = myProfileManager.currentProfile.getItem("obj_quest_hint");
			}
			return m_questHints;
		}
	}
	
	public override void LocalStart()
	{
		base.LocalStart();
		
		if(myProfileManager.currentProfile != null)
		{
			Inventory inv = myProfileManager.currentProfile.inventory;
			
			// All three "new items" events share one handler, which shows the bar, schedules a
			// hide after five seconds and refreshes each listed item.
			inv.onNewItemsToFind += this.newItemsInHand;
			inv.onNewItemsFound += this.newItemsInHand;
			inv.onNewItemsInHand += this.newItemsInHand;
			
			inv.onItemLost += this.itemDropped;
			
			// Start item locations set up
			preSetupItemLocations(inv.items);
			
			preSetupFriendLocations(myProfileManager.currentProfile.neighbours);
			
			thePendulum = myProfileManager.currentProfile.getItem("obj_pendulum");
			
			// The pendulum slot stays hidden until the item has been found. localUpdate reveals it
			// later once it reaches IN_HAND.
			NGUITools.SetActive(pendulumGraphic.transform.parent.gameObject, thePendulum.Status != ItemStatus.NOT_YET_FOUND);
			
			Instance = this;
		}
   	}
	
	// CALLBACK FOR THE STORE WINDOW //
	private void store_onMouseClick()
	{
		if(storeScreen == null)
			storeScreen = GuiManager.current.getGui("shop") as Gui_ShopWindow;
		
		if(storeScreen != null)
		{
			if(!NGUITools.GetActive(storeScreen.gameObject))
			{
				storeScreen.openMenu();
			}
			else
			{
				storeScreen.closeMenu();
			}
		}
	}

	// CALLBACK FOR THE MAP WINDOW //
	private void map_onMouseClick()
	{
		if(mapScreen == null)
			mapScreen = GuiManager.current.getGui("map") as Gui_MapScreen;
		
		if(mapScreen != null && mapScreen.CanOpen)
		{
			if(NGUITools.GetActive(mapScreen.gameObject))
			{
				mapScreen.closeMap();
			}
			else
			{
				mapScreen.OpenMap();
			}
		}
	}
	
	// CALLBACK FOR THE COLLECTIONS WINDOW //
	private void collections_onMouseClick()
    {
		if(collectionScreen == null)
			collectionScreen = GuiManager.current.getGui("collections_window") as Gui_Collections;
		
		if(collectionScreen != null)
		{
			if(!NGUITools.GetActive(collectionScreen.gameObject))
			{
				collectionScreen.openMenu();
			}
			else
			{
				collectionScreen.closeMenu();
			}
		}
	}
	
	// CALLBACK FOR THE STORAGE WINDOW //
	private void storage_onMouseClick()
    {
		if(storageScreen == null)
			storageScreen = GuiManager.current.getGui("storage") as Gui_StorageWindow;
		
		if(storageScreen != null)
		{
			if(!NGUITools.GetActive(storageScreen.gameObject))
			{
				storageScreen.Open();
			}
			else
			{
				storageScreen.Close();
			}
		}
	}
	
	// CALLBACK FOR THE EXIT THE MEMORY BUTTON //
	private void exitMemory_onMouseClick()
	{
		WindowQueue.Instance.Enqueue((GuiWindow)GuiManager.current.getGui("exit_memory_window"));
	}
	
	//CALLBACK THE EPISODE HINT BUTTON//
	private void episodehintbutton_onMouseClick()
	{
		if(myProfileManager.currentProfile.canUsePowerUp("obj_quest_hint"))
		{
			bool success = myProfileManager.currentProfile.attemptPowerUpUse("obj_quest_hint");

			if(success == true && !string.IsNullOrEmpty(Analytics.lastHintUsed))
			{
				// The quantity passed into the design event should equal the number of the current scene as a way to identify the quest by number
				// If the scene is a blueprint, then send the name of the objective
				if(Analytics.lastHintUsed.Contains("obj_"))
				{
					Analytics.AddDesignEvent(Analytics.BuildEventString(new string[]{"hints", "memoryblueprint", Analytics.lastHintUsed}));
				}
				else
				{
					// Drops the first eight characters of the instance id and pads the rest to two
					// digits, so a remainder of "3" is sent as "03". An id shorter than eight
					// characters throws ArgumentOutOfRangeException.
					Analytics.AddDesignEvent(Analytics.BuildEventString(new string[]{"hints", "memory", Game.current.CurrentInstance.Substring(8).PadLeft(2, '0')}));
				}
				
				Analytics.ItemUsedEvent(myProfileManager.currentProfile.getItem("obj_quest_hint"), Analytics.lastHintUsed);
				Analytics.uiInteractionEvent("EpisodeHintButton", "useItem", "episodeHintButton", "inventoryButtonCluster");
				
				// Cleared so a later click only reports again after a new hint has set it.
				Analytics.lastHintUsed = string.Empty;
			}
		}
		else
		{
			Gui_ShopWindow window = (Gui_ShopWindow)GuiManager.current.getGui("hintshop");
			window.openMenu();
		}
	}
	
	// CALLBACK FOR THE PENDULUM BUTTON //
	private void pendulum_onMousePress()
	{
		Gui_Dragger.instance.pickup(thePendulum);
		
		TweenAlpha.Begin(pendulumGraphic.gameObject, 0.2f, 0);
		
		if (Main.instance != null)
			Main.instance.OnPressDelegate(gameObject, true);
	}
	
	private void pendulum_onMouseRelease()
	{
		if (Main.instance != null)
			Main.instance.OnPressDelegate(gameObject, false);
		
		TweenAlpha.Begin(pendulumGraphic.gameObject, 0.2f, 1);
	}
	
	// CALLBACK FOR THE ADD FRIENDS BUTTON //
	private void addFriendsButton_onMouseClick()
	{
		if(FB.IsLoggedIn)
		{			
			// Invite Facebook friends
			NeighbourItem.SelectedFriend = null;
			FaceBookWrapper.InviteFriends("friendbar");
		}	
		else
		{
			// Listen for the login event
			Gui_UpsellFacebook.instance.onUpsellComplete += upsellComplete;

			// Launch the upsell window to try to get the player to log in with FB
			Gui_UpsellFacebook.instance.Open();
		}
	}
	
	private void upsellComplete()
	{
		// Invite Facebook friends
		if(FB.IsLoggedIn)
			addFriendsButton_onMouseClick();
	}
	
	// Due to overheads sending the whole item over to the item template, I think it'd be better to simply
	// instantiate the template and itemize the gameobject itself rather than each object having to perform that
	// legwork afterwards.
	public void AddItemToInventoryBar(InventoryItem item, bool reposition = true)
	{		
		if(itemTemplate == null)
		{
			// Lets just kill this function, as there's nothing to kind of spawn
			return;
		}
		
		if(item == null)
		{
			return;
		}
		
		// If it's not an item we should show, then let's return.
		if(item.ItemType != ItemType.ITEM)
		{
			return;
		}

		if(item.name == "obj_pendulum")
		{
			return;
		}
		
		// Remove the item if it exists and the value changes
		foreach(GameObject go in inventoryItems)
		{
			Gui_InventoryBarItemTemplate iitem = go.GetComponent<Gui_InventoryBarItemTemplate>();
			if(iitem != null)
			{
				if(iitem.InventoryItem.name == item.name)
				{
					if(item.Status == ItemStatus.NO_LONGER_NEEDED || item.Status == ItemStatus.LOCKED)
					{
						inventoryItems.Remove(go);
						NGUITools.Destroy(go);
						
						if(reposition)
						{
							inventoryBar.Reposition();
						}
					}
					
					return;
				}
			}
			else
			{
				Gui_InventoryBarBlueprintTemplate iblueprint = go.GetComponent<Gui_InventoryBarBlueprintTemplate>();
				if(iblueprint != null)
				{
					if(iblueprint.InventoryItem.name == item.name)
					{
						if(item.Status == ItemStatus.TO_BE_FOUND)
						{
							return;
						}
						
						inventoryItems.Remove(go);
						NGUITools.Destroy(go);
						
						if(item.Status == ItemStatus.NO_LONGER_NEEDED || item.Status == ItemStatus.LOCKED || item.Status == ItemStatus.NOT_YET_FOUND)
						{
							if(reposition)
							{
								inventoryBar.Reposition();
							}
							return;
						}
						
						// Leaves the loop so a fresh template for the new status, for example
						// IN_HAND, is spawned below.
						break;
					}
				}
			}
		}
		
		//If the item is useless anyway (no longer needed or locked), then we don't need to make a template
		if(item.Status == ItemStatus.NO_LONGER_NEEDED || item.Status == ItemStatus.LOCKED || item.Status == ItemStatus.NOT_YET_FOUND)
		{
			return;
		}
		
		// IN_HAND gets the full item template. Any other remaining status gets the blueprint
		// placeholder.
		GameObject go2 = item.Status == ItemStatus.IN_HAND ? inventoryBar.AddItem(itemTemplate) : inventoryBar.AddItem(blueprintTemplate);

		if(go2 != null)
		{	
			m_itemsSpawned++;
			
			// A zero-padded spawn counter keeps names in creation order, so the seventh spawn of
			// "obj_key" becomes "00007_obj_key". Initialize then prefixes "A" or "B", giving
			// "A00007_obj_key".
			go2.name = m_itemsSpawned.ToString().PadLeft(5, '0') + "_" + item.name;
			
			if(item.Status == ItemStatus.IN_HAND)
			{
				go2.GetComponent<Gui_InventoryBarItemTemplate>().Initialize(this, item);
			}
			else
			{
				go2.GetComponent<Gui_InventoryBarBlueprintTemplate>().Initialize(this, item);
			}
				
			inventoryItems.Add(go2);
		}
		else
		{
			Debug.Log("newGui is null!!");
		}
		
		if(reposition && go2 != null)
		{
			inventoryBar.Reposition();
			
			// The item's x offset is negated before scrolling, so the panel moves the opposite way
			// and the new entry comes into view.
			Vector3 vect = go2.transform.localPosition;
			vect.x = vect.x * -1;
			inventoryBar.ScrollItemsToLocation(vect);
		}
	}
	
	/// <summary>
	/// Friends are de-duplicated by ID. Existing entries are never removed or updated here.
	/// </summary>
	public void AddFriendToBar(NeighbourItem item, bool reposition = true)
	{
		if(friendTemplate == null)
			return;
		
		foreach(GameObject go in friendItems)
		{
			Gui_FriendBarItemTemplate iitem = go.GetComponent<Gui_FriendBarItemTemplate>();
			if(iitem != null)
			{
				if(iitem.NeighbourItem.ID == item.ID)
				{
					return;
				}
			}
		}
		
		GameObject go2 = friendBar.AddItem(friendTemplate);
		if(go2 != null)
		{
			go2.GetComponent<Gui_FriendBarItemTemplate>().Initialize(this, item);
			
			friendItems.Add(go2);
		}
		else
		{
			Debug.Log("newGui is null!!");
		}
		
		if(reposition)
		{
			friendBar.Reposition();
		}
	}
	
	// This is different to above because we need to set up all the items with the game start up inventory
	private void preSetupItemLocations(List<InventoryItem> list)
	{
		foreach(InventoryItem item in list)
		{
			AddItemToInventoryBar(item, false);
		}
		
		inventoryBar.Reposition();
	}

	private void preSetupFriendLocations(Dictionary<string, NeighbourItem> list)
	{
		foreach(KeyValuePair<string, NeighbourItem> item in list)
		{
			// NOTPLAYING and INVITE neighbours never get a bar entry.
			if(item.Value.NeighbourType != NeighbourItem.ENeighbourType.NOTPLAYING && item.Value.NeighbourType != NeighbourItem.ENeighbourType.INVITE)
			{
				AddFriendToBar(item.Value, false);
			}
		}
		
		friendBar.Reposition();
	}
	
	public void SetItemText(string str)
	{
		ItemLabel.text = str;
	}
	
	public void BlankItemText()
	{
		ItemLabel.text = string.Empty;
	}
	
	public void SetToFriendsTab()
	{
		// Show the bar
		NGUITools.SetActive(gameObject, true);
		
		// Inventory item label
		if(ItemLabel != null)
			NGUITools.SetActive(ItemLabel.gameObject, false);
		
		// Top part of inventory bar
		if(inventoryBar != null)
			NGUITools.SetActive(inventoryBar.transform.parent.gameObject, false);
		
		// Bottom part of friends bar
		if(friendBar != null)
			NGUITools.SetActive(friendBar.transform.parent.gameObject, true);
		
		// Epsiode Hint Button
		if(episodehintButton != null)
			NGUITools.SetActive(episodehintButton.gameObject, false);
		
		displayState = DisplayState.FRIENDS;
		
		// Exit Memory Button should not be active
		if(exitMemoryButton != null)
            NGUITools.SetActive(exitMemoryButton.gameObject, false);

        //Map Button Visible
		if( mapButton != null)
			NGUITools.SetActive(mapButton.gameObject, true);
	}
	
	public void SetToInventoryTab()
	{
		// Show the bar
		NGUITools.SetActive(gameObject, true);
		
		// Inventory item label
		if(ItemLabel != null)
			NGUITools.SetActive(ItemLabel.gameObject, true);
		
		// Top part of inventory bar
		if(inventoryBar != null)
			NGUITools.SetActive(inventoryBar.transform.parent.gameObject, true);
		
		// Bottom part of friends bar
		if(friendBar != null)
			NGUITools.SetActive(friendBar.transform.parent.gameObject, false);
		
		// Episode Hint Button
		if(episodehintButton != null)
			NGUITools.SetActive(episodehintButton.gameObject, true);
		
		displayState = DisplayState.INVENTORY;
		
		// Exit Memory Button is visible when within the memory
		if(exitMemoryButton != null)
            NGUITools.SetActive(exitMemoryButton.gameObject, true);


		//Map Button Hidden
		if(mapButton != null)
			NGUITools.SetActive(mapButton.gameObject, false);
	}
	
	private void newItemsInHand(List<InventoryItem> list)
	{
		// Show the main bar
		ShowMainBar();
		
		// Set the time for it to hide
		HideMainBar(5);
			
		foreach(InventoryItem item in list)
		{
			AddItemToInventoryBar(item);
		}
	}
	
	private void itemDropped(InventoryItem item)
	{
		AddItemToInventoryBar(item);
	}

	/// <summary>
	/// Re-runs the setup pass. Neighbours already shown are skipped by ID and departed ones stay on
	/// the bar.
	/// </summary>
	public void UpdateNeighbours()
	{
		preSetupFriendLocations(myProfileManager.currentProfile.neighbours);
	}
	
	public GameObject GetItem(string itemId)
	{
		foreach(GameObject go in inventoryItems)
		{
			Gui_InventoryBarItemTemplate iitem = go.GetComponent<Gui_InventoryBarItemTemplate>();
			if(iitem != null && iitem.InventoryItem.name == itemId)
			{
				return go;
			}
			
			Gui_InventoryBarBlueprintTemplate iblueprint = go.GetComponent<Gui_InventoryBarBlueprintTemplate>();
			if(iblueprint != null && iblueprint.InventoryItem.name == itemId)
			{
				return go;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// isChecked true means hidden: the bar slides to y -118 and the item label is cleared.
	/// Unchecked slides it back to the origin.
	/// </summary>
	public void ToggleMainBar()
	{
		if(!ToggleButton.isChecked)
		{
			Debug.Log("Showing from toggle!");
			TweenPosition.Begin(MainBar, 0.5f, new Vector3(0, 0, 0));
		}
		else
		{
			Debug.Log("Hiding from toggle!");
			TweenPosition.Begin(MainBar, 0.5f, new Vector3(0, -118, 0));
			BlankItemText();
		}
	}
	
	public void setToggleLock(bool canToggle)	//Prevent toggling during the game opening.
	{
		NGUITools.SetActive(ToggleButton.gameObject, canToggle);
	}
	
	public void ShowMainBar()
	{
		if(ToggleButton.isChecked)
		{
			Debug.Log("Showing!");
			ToggleButton.isChecked = false;
			
			// Showing cancels any pending timed hide.
			m_hideDelay = 0;
		}
	}
	
	/// <summary>
	/// A positive delay only arms the countdown. localUpdate later calls back with delay 0 and the
	/// stored speed.
	/// </summary>
	public void HideMainBar(float delay = 0, float speed = 1)
	{
		m_hideSpeed = speed;
		
		if(delay > 0)
		{
			m_hideDelay = delay;
		}
		else
		{
			if(!ToggleButton.isChecked)
			{
				Debug.Log("Hiding!");
				ToggleButton.isChecked = true;
			}
		}
	}
	
	override protected void localUpdate()
	{
		// Hide the bar after delay
		if(m_hideDelay > 0)
		{
			m_hideDelay -= Time.deltaTime;
			if(m_hideDelay <= 0)
			{
				m_hideDelay = 0;
				HideMainBar(0, m_hideSpeed);
			}
		}
		
		// In "rhog_" scenes the base update, pendulum check and hint count are skipped. The hide
		// countdown above still runs because it comes first.
		if( Game.current.currentScene != null && Game.current.currentScene.id.Contains("rhog_") )
			return;
		
		base.localUpdate();
		
		if(!NGUITools.GetActive((pendulumGraphic.transform.parent.gameObject)) && thePendulum.Status == ItemStatus.IN_HAND)
		{
			NGUITools.SetActive((pendulumGraphic.transform.parent.gameObject), true);
			// Alpha is reset because a pendulum press fades the graphic to 0.
			pendulumGraphic.alpha = 1.0f;
		}
		
		if(Game.current != null && Game.current.currentScene != null && myProfileManager.currentProfile != null)
		{
			int hintAmount = 0;

			if(questHints != null)
				hintAmount = questHints.Quantity;
			
			if(episodehintLabel != null)
				episodehintLabel.text = hintAmount.ToString();
		}
	}
}
