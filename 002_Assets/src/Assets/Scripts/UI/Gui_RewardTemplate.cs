/*
 * Displays one reward entry: a localized name, an icon scaled against the template's original
 * size, a count label and an optional tooltip.
 */
using System;
using UnityEngine;

public class Gui_RewardTemplate : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel quantityLabel;
    public UISprite itemImage;
    private string nameKey = string.Empty;
	
    public void Initialize(UIRewardsPanel.Reward item)
    {
        // The raw name key is kept so OnLocalize can translate it again; before Initialize it is
        // empty and OnLocalize does nothing.
        nameKey = item.name;
        nameLabel.text = Localization.Localize(item.name);

        Vector3 tempOriginalScale = itemImage.transform.localScale;
        itemImage.spriteName = item.textureId;
        GCTools.ScaleSprite(itemImage, tempOriginalScale, true);

        // The prefix is prepended to the count: prefix "x" with count 3 gives "x3".
        quantityLabel.text = item.prefix + item.count;
        UIButtonTooltip tooltip = gameObject.GetComponent<UIButtonTooltip>();
        if(tooltip != null)
        {
            tooltip.TooltipText = item.tooltip;
        }
    }
    void OnLocalize(Localization loc)
    {
        if (!String.IsNullOrEmpty(nameKey))
            nameLabel.text = Localization.Localize(nameKey);
    }
}
