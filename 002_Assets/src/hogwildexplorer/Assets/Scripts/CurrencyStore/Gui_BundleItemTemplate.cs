/*
 * Shows a store card for a bundle whose quantity label mirrors another inventory item, the one
 * named by the bundle's name up to "_bundle", so "x_bundle" links to "x".
 */
#region


using SimpleJSON;

using UnityEngine;

#endregion

public class Gui_BundleItemTemplate : Gui_ItemTemplate
{
    private InventoryItem linkedItem;

    public override void Initialize(InventoryItem item, Gui store)
    {
        base.Initialize(item, store);

        var removeIndex = item.name.IndexOf("_bundle");
        var linkItemName = item.name.Substring(0, removeIndex);
        if (!string.IsNullOrEmpty(linkItemName))
            linkedItem = myProfileManager.currentProfile.getItem(linkItemName);


        if (quantityLabel != null && linkedItem != null)
        {
            quantityLabel.text = linkedItem.Quantity.ToString();
        }
    }

    protected override void localUpdate()
    {
        if (Item != null && quantityLabel != null && linkedItem != null)
        {
            // Refreshed on each update so the label follows the linked item; the sign is dropped
            // here, unlike in Initialize.
            quantityLabel.text = Mathf.Abs(linkedItem.Quantity).ToString();
        }
    }
}
