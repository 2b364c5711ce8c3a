/*
 * Shows a promotional popup with a localized title and description and one premium item card. Open
 * sets the passed item's expiry to now plus expiryTime seconds, changing that item itself, before
 * the card is initialised; Cancel fades the window out and the fade's end deactivates it.
 */
using System;
using UnityEngine;

[RequireComponent(typeof (UIPanel))]
public class Gui_PromoWindow : Gui
{
    public UILabel titleLabel;  
    public UILabel descLabel;
    public Gui_PremiumItemTemplate premiumCard;

	#region Event Handlers

	private void CancelClicked()
	{
		this.Close();
	}

    private void onFadeComplete()
    {
        NGUITools.SetActive(gameObject, false);
    }

    #endregion

    public void Open(string title, string description, Inventory.PremiumPurchase PPItem, int expiryTime)
    {
        NGUITools.SetActive(gameObject, true);

        Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
        GCTools.playTweens(gameObject, 0, true, true, null, string.Empty, true);

        if (titleLabel != null)
            titleLabel.text = Localization.Localize(title);

        if (descLabel != null)
            descLabel.text = Localization.Localize(description);

        //We want to manually set the expiry time to something more specific than defined in the item data
        PPItem.SetExpiry(DateTime.Now.AddSeconds(expiryTime));

        // Initialised after SetExpiry so the card reads the new expiry; 3600 gives one hour from
        // now.
        premiumCard.Initialize(PPItem, this);
    }

    public void Close()
    {
        Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_out"), SoundType.EFFECT);

        GCTools.playTweens(gameObject, 0, false, true, gameObject, "onFadeComplete", true);
    }
}
