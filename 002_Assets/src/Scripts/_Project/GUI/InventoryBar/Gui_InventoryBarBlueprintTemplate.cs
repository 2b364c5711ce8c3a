/*
 * Shows a bar entry for an item that is not yet in hand: its hidden sprite over a randomly picked
 * background. A click spends a quest hint on the item's objective, or opens the hint shop when no
 * hint can be used. Initialize must run before any click or highlight, since both read
 * inventoryItem and parentbar. While highlighted, the entry listens to every press through NGUI's
 * generic event handler, and Deselect or OnDestroy removes that listener again.
 */
using HoG.Animation;
using UnityEngine;

public class Gui_InventoryBarBlueprintTemplate : MonoBehaviour
{
	public UISprite itemImage;
	public UISprite blueprintImage;
	public UIButton hintButton;
	public GameObject mainButton;
	
	public InventoryItem InventoryItem
	{
		get
		{
			return inventoryItem;
		}
	}
	
	protected InventoryItem inventoryItem;
	
	public Gui_InventoryBar parentbar;
	
	private Gui_HelpBox helpBox;
	
	private bool m_highlighted = false;
	
	public void Initialize(Gui_InventoryBar gib, InventoryItem item)
	{
		inventoryItem = item;
		parentbar = gib;
		
		Vector3 size = new Vector3(64, 64, 1);
		
		itemImage.spriteName = item.HiddenSprite;
		GCTools.ScaleSprite(itemImage, size, true);
		
		// Random.Range with ints excludes the upper bound, so the suffix is 5 to 8; for example, a
		// roll of 2 gives "invsq_7".
		blueprintImage.spriteName = "invsq_" + (Random.Range(0,4)+5).ToString();
		size = blueprintImage.transform.localScale;
		GCTools.ScaleSprite(blueprintImage, size, true);
		
		// The prefix goes in front of the name the bar has just assigned, so "00003_obj_key"
		// becomes "B00003_obj_key".
		name = "B" + name;
	}
	
	private void button_onClick()
    {
        if(myProfileManager.currentProfile.canUsePowerUp("obj_quest_hint"))
        {
        	// Set before the power-up is spent, so the hint that follows points at this item's
        	// objective and not at whatever would come next.
        	myProfileManager.currentProfile.objectives.nextHintForced = inventoryItem.objectiveName;

			bool success = myProfileManager.currentProfile.attemptPowerUpUse("obj_quest_hint");

			if(success == true)
			{
				Analytics.AddDesignEvent(Analytics.BuildEventString(new string[]{"hints", "inventory", inventoryItem.name}));
				Analytics.ItemUsedEvent(myProfileManager.currentProfile.getItem("obj_quest_hint"), inventoryItem.name);
				Analytics.uiInteractionEvent(gameObject.name, "useItem", GetType().ToString(), "inventoryBar");
			}
		}
		else
        {
        	Gui_ShopWindow window = (Gui_ShopWindow)GuiManager.current.getGui("hintshop");
			window.openMenu();
        }
        
		helpBox.onTargetClicked(gameObject);
	}
	
	private void Update()
	{
		if(GuiManager.current == null)
			return;
		
		if(helpBox == null)
		{
			// Looked up on each frame until found, because GuiManager.current may not exist yet.
			helpBox = GuiManager.current.getGui("help_box") as Gui_HelpBox;
		}
	}
	
	private void Highlight()
	{
		if(m_highlighted == false)
		{
			SetItemText();
			TweenPosition.Begin(mainButton, 0.2f, new Vector3(0, 35, 0));
			
			// The generic handler receives presses anywhere on screen, so any later press reaches
			// DeselectListener while this entry is highlighted.
			UIEventListener.Get(UICamera.genericEventHandler).onPress += DeselectListener;
			
			m_highlighted = true;
		}
		else
		{
			Deselect();
		}
	}
	
	private void DeselectListener(GameObject objectPressedOn, bool pressed)
	{
		// On press down, it deselects unless the press hit this entry's own button or hint button.
		// On release, it deselects if the press ended on the hint button.
		if(pressed)
		{					
			if(UICamera.lastHit.collider != mainButton.collider && UICamera.lastHit.collider != hintButton.collider)
			{
				Deselect();
			}
		}
		else
		{
			if(UICamera.lastHit.collider == hintButton.collider)
			{
		    	Deselect();
			}
		}
	}
	
	private void Deselect()
	{
		if(UICamera.lastHit.collider != null)
		{
			// && binds tighter than ||, so the label is kept only when the hit lies inside another
			// bar entry, which sets its own text, and is not this entry's hint button.
			if(NGUITools.FindInParents<Gui_InventoryBarBlueprintTemplate>(UICamera.lastHit.collider.gameObject) == null && NGUITools.FindInParents<Gui_InventoryBarItemTemplate>(UICamera.lastHit.collider.gameObject) == null || UICamera.lastHit.collider == hintButton.collider)
			{
	        	BlankItemText();
			}
		}
		else
		{
	    	BlankItemText();
		}
	        	
		TweenPosition.Begin(mainButton, 0.2f, new Vector3(0, 0, 0));
			
		m_highlighted = false;
			
		UIEventListener.Get(UICamera.genericEventHandler).onPress -= DeselectListener;
	}
	
	private void OnDestroy()
	{
		// The listener is attached only while highlighted, so only then is there anything to
		// remove.
		if(m_highlighted)
		{
			UIEventListener.Get(UICamera.genericEventHandler).onPress -= DeselectListener;
		}
	}
	
	private void SetItemText()
	{
		string itemText = Localization.Localize(inventoryItem.name);

		if(inventoryItem.Status != ItemStatus.IN_HAND)
		    itemText += " (not yet found)";

		parentbar.SetItemText(itemText);
	}
	
	private void BlankItemText()
	{
		parentbar.BlankItemText();
	}
}
