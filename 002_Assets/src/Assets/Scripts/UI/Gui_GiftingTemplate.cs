/*
 * Shows one giftable inventory item as a cell in the gifting window and starts a gift send when
 * the cell's button is clicked. Initialize must run first, because it stores the item and the
 * owning window that the click handler and the per-frame label refresh depend on.
 */
using UnityEngine;

public class Gui_GiftingTemplate : MonoBehaviour
{
    public UILabel giftLabel;
    public UISprite giftImage;
	
    protected InventoryItem inventoryItem;

    private Gui_GiftingWindow parentWindow;

    public InventoryItem InventoryItem
    {
        get { return inventoryItem; }
    }

    public void Initialize(Gui_GiftingWindow gw, InventoryItem ii)
    {
        inventoryItem = ii;
        parentWindow = gw;

        // Title
        giftLabel.text = Localization.Localize(ii.name);

        // resize the image
        Vector3 tempOriginalScale = giftImage.transform.localScale;
        // The sprite's local scale is read before the sprite name changes and is then passed to
        // GCTools.ScaleSprite as the reference scale, so the template's laid-out size is used for
        // every icon.
        giftImage.spriteName = (inventoryItem.SpriteName);
        GCTools.ScaleSprite(giftImage, tempOriginalScale, true);
    }

    private void sendButton_onMouseClick()
    {
        // The choice is stored in the static InventoryItem.SelectedGift before the window closes.
        // The send call passes no recipient list and excludes the neighbours that the current
        // profile reports.
        global::InventoryItem.SelectedGift = inventoryItem;
        parentWindow.Close();

        FaceBookWrapper.SendGift(inventoryItem.name, null, myProfileManager.currentProfile.GetExcludedNeighboursForGift().ToArray());
    }
    void OnLocalize(Localization loc)
    {
        if (inventoryItem != null)
        {
            giftLabel.text = Localization.Localize(inventoryItem.name);
        }
    }
    /// <summary>
    /// Rewrites the label every frame while an item is set, with the same text that OnLocalize
    /// sets.
    /// </summary>
    void Update()
    {
        if (inventoryItem != null)
        {
            giftLabel.text = Localization.Localize(inventoryItem.name);
        }
    }

}
