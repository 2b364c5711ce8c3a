/*
 * One row in the single exhibit grid, for one required item. While the player is short of the item
 * it shows the have/need count and a buy button; once the requirement is met it shows a check
 * mark. After a purchase it redraws itself and has the exhibit window redraw its complete button.
 */
using UnityEngine;

public class Gui_CollectionsTemplate : Gui_ItemTemplate
{
	private string collectionId = string.Empty;
	
	public UISprite checkMark;
	public UILabel CompletedLabel;

	public void setCollection(string collectionID)
	{
		collectionId = collectionID;
		
		collectionUpdated();
	}
	
	/// <summary>
	/// Example: if 3 are needed and 1 is held, the row shows "1/3" and a buy button when the item
	/// is Purchasable. Holding 3 or more shows the check mark with "3". The gift button is always
	/// hidden at the end. Store must be a Gui_CollectionShop for the cast to succeed.
	/// </summary>
	protected void collectionUpdated()
	{
		ItemCollection collectionData = myProfileManager.currentProfile.GetCollection(collectionId);
	
		if(collectionData != null)
		{
			if(collectionData.requiredItems.ContainsKey(Item))
			{
				if(collectionData.requiredItems[Item] > Item.Quantity)
				{
					// Show the template quantity
					NGUITools.SetActive(quantityLabel.gameObject, true);
					NGUITools.SetActive(checkMark.transform.parent.gameObject, false);
					
					quantityLabel.text = Item.Quantity.ToString() + "/" + collectionData.requiredItems[Item].ToString();
				
					NGUITools.SetActive(buyButton.gameObject, Item.Purchasable);
					buyButton.isEnabled = Item.Purchasable;
					
					NGUITools.SetActive(giftButton.gameObject, Item.Giftable);
					giftButton.isEnabled = Item.Giftable;
				}
				else
				{
					NGUITools.SetActive(quantityLabel.gameObject, false);
					NGUITools.SetActive(buyButton.gameObject, false);
					NGUITools.SetActive(giftButton.gameObject, false);
					NGUITools.SetActive(checkMark.transform.parent.gameObject, true);
					
					CompletedLabel.text = collectionData.requiredItems[Item].ToString();
				}
			}
		}
		
		((Gui_CollectionShop)Store).updateQuantities();
		NGUITools.SetActive(giftButton.gameObject, false);
	}
	
	/// <summary>
	/// Rewrites the count every frame. Unlike collectionUpdated, it indexes requiredItems without
	/// ContainsKey, so the row's item must be one of the collection's required items.
	/// </summary>
	protected override void localUpdate()
	{
		base.localUpdate();
		
		ItemCollection collectionData = myProfileManager.currentProfile.GetCollection(collectionId);
		
		if(quantityLabel != null && collectionData != null)
		    quantityLabel.text = Item.Quantity.ToString() + "/" + collectionData.requiredItems[Item].ToString();
	}
	
	/// <summary>
	/// Redraws after the base handling, whether or not the purchase was confirmed.
	/// </summary>
	protected override void PurchaseConfirmed(bool confirmed) 
	{
		base.PurchaseConfirmed(confirmed);
		
		collectionUpdated();
	}
	
	protected override void PurchasePremiumConfirmed(bool confirmed) 
	{
		base.PurchasePremiumConfirmed(confirmed);
		
		collectionUpdated();
	}
}
