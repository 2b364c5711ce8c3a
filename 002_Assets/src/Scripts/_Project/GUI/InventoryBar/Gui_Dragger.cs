/*
 * Carries one inventory item under the pointer: pickup sets and shows its sprite, and each frame
 * the sprite follows the mouse through the UI camera. Drop clears the HidingObject flag on the
 * item's inventory bar slot before clearing; empty clears without touching the slot.
 */
using UnityEngine;

public class Gui_Dragger : Gui
{
	public static Gui_Dragger instance;

	public UISprite itemSprite;

	private InventoryItem item;
	public InventoryItem Item
	{
		get
		{
			return item;
		}
	}

	private Camera uiCamera;

	protected override void localAwake()
	{
		instance = this;
		base.localAwake();
	}

	public override void LocalStart()
	{
		base.LocalStart();
		uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		NGUITools.SetActive(itemSprite.gameObject, false);
	}

	public void pickup(InventoryItem newItem)
	{
		item = newItem;
		itemSprite.spriteName = newItem.SpriteName;
		NGUITools.SetActive(itemSprite.gameObject, true);
		followPointer();
	}

	public void drop()
	{
		if(item == null)
		{
			return;
		}
		// A missing slot or template is skipped, and the item is still emptied.
		GameObject slot = (GuiManager.current.getGui("inventory") as Gui_InventoryBar).GetItem(item.name);
		if(slot != null)
		{
			Gui_InventoryBarItemTemplate template = slot.GetComponent<Gui_InventoryBarItemTemplate>();
			if(template != null)
			{
				template.HidingObject = false;
			}
		}
		empty();
	}

	public void empty()
	{
		item = null;
		NGUITools.SetActive(itemSprite.gameObject, false);
	}

	protected override void localUpdate()
	{
		base.localUpdate();
		if(item != null)
		{
			followPointer();
		}
	}

	private void followPointer()
	{
		itemSprite.transform.position = uiCamera.ScreenToWorldPoint(Input.mousePosition);
	}
}
