/*
 * Shows a bar entry for an item in hand. For InventoryCache items it also shows a count/max label,
 * refreshed each frame. Pressing the entry either uses the item at once (USE) or hands it to
 * Gui_Dragger and hides the image (DRAG or UTILIZE). While the image is hidden, returnSpring,
 * which is set from outside, is steered toward this slot each frame. SpringComplete later shows
 * the image again unless the dragger still holds the item. Highlight and Deselect raise and
 * restore the entry, set and clear the bar's label, and add and remove a listener for every press.
 */
using HoG.Animation;
using UnityEngine;

public class Gui_InventoryBarItemTemplate : MonoBehaviour
{
	public UISprite itemImage;
	public UISprite blueprintImage;
    public UILabel quantityLabel;
	public GameObject mainButton;
	
	public InventoryItem InventoryItem
	{
		get
		{
			return inventoryItem;
		}
	}
	
	protected InventoryItem inventoryItem;
	
	private Gui_InventoryBar parentbar;
	
	private Gui_HelpBox helpBox;
	
	private bool m_highlighted = false;
	
	private bool hidingObject = false;
	public bool HidingObject
	{
		get
		{
			return hidingObject;
		}
		set
		{
			if(hidingObject != value)
			{
				// The image is toggled only on a real change, so setting the same value twice does
				// nothing.
				NGUITools.SetActive(itemImage.gameObject, !value);
			}
			hidingObject = value;
		}
	}
	
	public SpringPosition returnSpring;
	
	private Vector3 m_originalScale = Vector3.zero; 
	
	public void Initialize(Gui_InventoryBar gib, InventoryItem item)
	{
		inventoryItem = item;
		parentbar = gib;
		
		Vector3 size = new Vector3(64, 64, 1);
		
		itemImage.spriteName = item.SpriteName;
		GCTools.ScaleSprite(itemImage, size, true);
		
		// Random.Range(0,5) returns 0 to 4, for example "invsq_3".
		blueprintImage.spriteName = "invsq_" + Random.Range(0,5);
		size = blueprintImage.transform.localScale;
		GCTools.ScaleSprite(blueprintImage, size, true);
		
        NGUITools.SetActive(quantityLabel.gameObject, item is InventoryCache);

		// Taken after scaling, so Highlight's 5% growth and Deselect's restore use the fitted
		// size; (0.5,0.5,1) grows to (0.525,0.525,1.05).
		m_originalScale = itemImage.transform.localScale;
		
		// The prefix goes in front of the counter-based name set by the bar, for example
		// "A00004_obj_lamp".
		name = "A" + name;
    }
	
	private void Update()
	{
		if(GuiManager.current == null)
			return;
		
		if(helpBox == null)
		{
			helpBox = GuiManager.current.getGui("help_box") as Gui_HelpBox;
		}

        if(inventoryItem is InventoryCache)
        {
            quantityLabel.text = (inventoryItem as InventoryCache).count + "/" + (inventoryItem as InventoryCache).max;
        }
		
		if(hidingObject && returnSpring != null)
		{
			// Each frame, the target becomes this slot's position in the spring parent's local
			// space, so the spring ends on the slot even if the slot has moved.
			returnSpring.target = returnSpring.gameObject.transform.parent.gameObject.transform.InverseTransformPoint(transform.position);
		}
	}
	
	private void button_onClick()
    {
		if(Game.current == null)
			return;
		
		if(inventoryItem.usage == ItemUsage.USE)
		{
			// A quantity of -1 passes here as well as any positive count, and the drop check below
			// leaves -1 alone.
			if(inventoryItem.Quantity > 0 || inventoryItem.Quantity == -1)
			{
				Game.current.currentScene.inventoryItemClicked(inventoryItem.name);
					
				if(inventoryItem.IsPowerUp)
				{
					inventoryItem.UsePowerup();
					
					helpBox.onTargetClicked(gameObject);
				}
				else
				{
					// Materials are skipped, but the scene has still been told about the click.
					if(!inventoryItem.IsMaterial)
					{
						inventoryItem.UseItem();
						
						helpBox.onTargetClicked(gameObject);
						
						Analytics.ItemUsedEvent(inventoryItem, string.Empty);
					}
				}
			}
			
			//If the item has no more supply or limited uses, remove it from the inventory
			if(inventoryItem.Quantity <= 0 && inventoryItem.Quantity != -1 && inventoryItem.ItemClass != null)
			{
		        myProfileManager.currentProfile.inventory.drop(inventoryItem);
			}
		}
		else if(inventoryItem.usage == ItemUsage.DRAG || inventoryItem.usage == ItemUsage.UTILIZE)
		{
			//If there is a return spring, call the completed method so we can drop the item.  
			if(returnSpring != null)
			{
				// A spring still returning from an earlier drag is finished and destroyed before
				// the item is picked up again.
				SpringComplete(returnSpring);
			}
			
			Gui_Dragger.instance.pickup(inventoryItem);
			
            HidingObject = true;			
			// This is set directly because the HidingObject setter does nothing when hidingObject
			// is already true.
			NGUITools.SetActive(itemImage.gameObject, false);
		}
		//Otherwise do nothing
    }
	
	private void OnPress(bool isPressed)
	{
		// Only press-down runs the click, while Main is told about both press and release.
		if(isPressed)
			button_onClick ();
		
		Main.instance.OnPressDelegate(this.gameObject, isPressed);
	}
	
    public void Highlight()
    {
		if(m_highlighted == false)
		{
			SetItemText();
			TweenPosition.Begin(mainButton, 0.2f, new Vector3(0, 12, 0));
			TweenScale.Begin(itemImage.gameObject, 0.2f, m_originalScale * 1.05f);
			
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
		if(pressed)
		{
			// Any press on nothing, or on a collider other than this entry's button, deselects.
			if(UICamera.lastHit.collider != null && mainButton != null && mainButton.collider != null && UICamera.lastHit.collider != mainButton.collider)
			{				
				Deselect();
			}
			
			if(UICamera.lastHit.collider == null)
			{
				Deselect();
			}
		}
	}
	
	public void Deselect()
	{
		if(UICamera.lastHit.collider != null)
		{
			// The label stays when the hit lies inside another bar entry, since that entry sets
			// its own text.
			if(NGUITools.FindInParents<Gui_InventoryBarBlueprintTemplate>(UICamera.lastHit.collider.gameObject) == null && NGUITools.FindInParents<Gui_InventoryBarItemTemplate>(UICamera.lastHit.collider.gameObject) == null)
			{
		    	BlankItemText();
			}
		}
		else
		{
	    	BlankItemText();
		}
	        
		if(mainButton != null)
		{
			TweenPosition.Begin(mainButton, 0.2f, new Vector3(0, 0, 0));
			TweenScale.Begin(itemImage.gameObject, 0.2f, m_originalScale);
		}
		
		m_highlighted = false;
			
		UIEventListener.Get(UICamera.genericEventHandler).onPress -= DeselectListener;
	}
	
	private void SetItemText()
	{
		if(Game.current != null)
			parentbar.SetItemText(Localization.Localize(inventoryItem.name));
	}
	
	private void BlankItemText()
	{
		if(Game.current != null)
			parentbar.BlankItemText();
	}
	
	public void SpringComplete(SpringPosition spring)
	{
		// Other springs are ignored, which keeps a stale callback from undoing a newer drag.
		if(returnSpring != spring)
			return;
		
		// While the dragger still holds this item, the image stays hidden, as it is still being
		// dragged.
		if(itemImage != null && Gui_Dragger.instance.Item != inventoryItem)
		{
			HidingObject = false;
		}
		
		NGUITools.Destroy(spring.gameObject);		
		returnSpring = null;
	}
}
