/*
 * Runs a purchase confirmation dialog. Open, in a sprite or a texture form, fills the labels,
 * swaps a recognised currency marker in the cost text for a currency sprite, and registers a
 * callback. Cancel or Purchase records the answer and starts the fade-out, whose end hides the
 * window and calls the callback once with that answer.
 */
using System;
using UnityEngine;

public class Gui_ConfirmPurchaseWindow : Gui
{
    /// <summary>
    /// Receives true only when the purchase button closed the window.
    /// </summary>
    public delegate void PurchaseConfirmationEvent(bool confirmed);

	
	public UISprite itemSprite; 
	public UILabel titleLabel;  
	public UILabel descLabel;  
	public UILabel purchaseLabel;
	public UITexture itemTexture;
    public UILabel windowTitleLabel;
    public UISprite currencySprite;

    [Serializable]
    public class symbol
    {
        public string text;
        public string spriteName;
    }

    /// <summary>
    /// Checked in array order; the first entry whose text occurs in the cost text wins.
    /// </summary>
    public symbol[] Symbols;

    /// <summary>
    /// Invoked and then cleared in onFadeComplete, so each Open's callbacks fire at most once.
    /// </summary>
    public PurchaseConfirmationEvent OnClose;

    private bool isConfirmed;

	#region Event Handlers

	public override void LocalStart()
	{
        base.LocalStart();
		// Starts fully transparent until Open plays its tweens.
		this.GetComponent <UIPanel>().alpha = 0;
	}

	private void CancelClicked()
	{
        this.isConfirmed = false;
		this.Close();
	}

	private void PurchaseClicked()
    {
        this.isConfirmed = true;
        this.Close();
	}

	/// <summary>
	/// Named as the callback of the fade-out tween in Close, so it runs only after the window has
	/// faded.
	/// </summary>
	private void onFadeComplete()
	{
		NGUITools.SetActive(this.gameObject, false);
        if (OnClose != null)
        {
            OnClose(this.isConfirmed);
            OnClose = null;
        }
	}
	#endregion

    /// <summary>
    /// Strips every occurrence of the first matching symbol's text from input and returns its
    /// sprite name, or an empty string if none match; with an entry whose text is "$", "$ 25"
    /// becomes " 25".
    /// </summary>
    public string ReplaceSymbol(ref string input)
    {       
        foreach(symbol s in Symbols)
        {
            if (input.Contains(s.text))
            {
                input = input.Replace(s.text, string.Empty);
                return s.spriteName;
            }
        }

        return string.Empty;
    }

    public void Open(string name, string description, string costlabel, UIAtlas sourceAtlas, string spriteName, PurchaseConfirmationEvent closeEvent, string windowTitle = "Confirm Purchase")
    {
        NGUITools.SetActive(gameObject, true);

        Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
        GCTools.playTweens(gameObject, 0, true, true, null, string.Empty);

        if (currencySprite != null)
        {
            costlabel.Replace(" ", string.Empty);

           // The cost text is changed by reference, so the purchase label shows it without the
           // marker.
           string replace = ReplaceSymbol(ref costlabel);

            if (!string.IsNullOrEmpty(replace))
            {
                NGUITools.SetActive(currencySprite.gameObject, true);
                currencySprite.spriteName = replace;
            }
            else
            {
                NGUITools.SetActive(currencySprite.gameObject, false);
            }
        }


        if (titleLabel != null)
            titleLabel.text = name;

        if (descLabel != null)
            descLabel.text = description;

        if (purchaseLabel != null)
            purchaseLabel.text = costlabel;

        NGUITools.SetActive(itemSprite.gameObject, true);
        NGUITools.SetActive(itemTexture.gameObject, false);
        itemSprite.atlas = sourceAtlas;
        itemSprite.spriteName = spriteName;

        if (windowTitleLabel != null)
            windowTitleLabel.text = windowTitle;     

        // Passes a fixed 128 scale to ScaleSprite; the texture overload does no such scaling.
        GCTools.ScaleSprite(itemSprite, new Vector3(128, 128, 128));

        // Combined with any callback still registered from an earlier Open; all are cleared
        // together after the next fade-out.
        if(closeEvent!=null)
            this.OnClose += closeEvent;

        // Reset last so a close without a Purchase click reports false.
        isConfirmed = false;
    }

    /// <summary>
    /// Same flow as the sprite overload, but shows a texture in place of the item sprite.
    /// </summary>
    public void Open(string name, string description, string costlabel, Texture2D texture, PurchaseConfirmationEvent closeEvent, string windowTitle = "Confirm Purchase")
    {
        NGUITools.SetActive(gameObject, true);

        Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
        GCTools.playTweens(gameObject, 0, true, true, null, string.Empty);  

        if (currencySprite != null)
        {
            costlabel.Replace(" ", string.Empty);

            string replace = ReplaceSymbol(ref costlabel);

            if (!string.IsNullOrEmpty(replace))
            {
                NGUITools.SetActive(currencySprite.gameObject, true);
                currencySprite.spriteName = replace;
            }
            else
            {
                NGUITools.SetActive(currencySprite.gameObject, false);
            }
        }

        if (titleLabel != null)
            titleLabel.text = name;

        if (descLabel != null)
            descLabel.text = description;

        if (purchaseLabel != null)
            purchaseLabel.text = costlabel;

        NGUITools.SetActive(itemSprite.gameObject, false);
        NGUITools.SetActive(itemTexture.gameObject, true);
        itemTexture.mainTexture = texture;

        if (windowTitleLabel != null)
            windowTitleLabel.text = windowTitle;

        if (closeEvent != null)
            this.OnClose += closeEvent;

        isConfirmed = false;
    }

	public void Close()
	{
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_out"), SoundType.EFFECT);

		GCTools.playTweens(gameObject, 0, false, true, gameObject, "onFadeComplete");
	}
}
