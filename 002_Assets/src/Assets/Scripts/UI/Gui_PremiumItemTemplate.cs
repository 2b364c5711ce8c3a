/*
 * Displays one premium currency offer (tier) with its name, amount, store price, optional sale
 * price, sale and promo badges and an expiry timer, and starts its purchase. Initialize names the
 * object for sorting, sets the icon and calls setCurrencyLabels, which also reruns on enable and
 * on localization change. Prices come from the Google Play product when the wrapper returns one.
 * Otherwise they come from the tier's own credits and conversion values, shown in USD. Update
 * keeps the promo timer text current and disables buying once the tier expires.
 */
using UnityEngine;
using System;

public class Gui_PremiumItemTemplate : MonoBehaviour {

    public UILabel nameLabel;
    public UISprite itemImage;
    public UILabel quantityLabel;
    public CurrencyLabel costLabel;
    public CurrencyLabel saleCostLabel;
    public GameObject saleCostObject;
    public GameObject saleBadgeObject;
    public UILabel saleBadgeLabel;
    public UILabel promoTimer;
    public GameObject promoBadge;
    public UILabel promoLabel;

    public UIButton buyButton;

    private Inventory.PremiumPurchase PPTier;
    private Gui Store;

    /// <summary>
    /// Captured in Awake, before any Initialize, so each Initialize scales the icon against the
    /// scale the widget had when it awoke.
    /// </summary>
    private Vector3 targetScale;

    private Gui_ActivityBlocker PurchaseLoader;

    void Awake()
    {
        targetScale = itemImage.transform.localScale;
    }

    public void Initialize(Inventory.PremiumPurchase tier, Gui store)
    {
        Store = store;
        PPTier = tier;
        // Zero padding orders names by quantity, then by tier. Quantity 500 with tier "2" gives
        // "000500002_" followed by the id.
        name = PPTier.quantity.ToString().PadLeft(6,'0') + PPTier.tier.PadLeft(3,'0') + "_" + PPTier.id;

        // resize the icon
        itemImage.spriteName = tier.imageID;
        GCTools.ScaleSprite(itemImage, targetScale, true);

        setCurrencyLabels();
    }

    private void setCurrencyLabels()
    {
        // OnEnable can run before Initialize, so labels are set only once a tier exists.
        if (PPTier != null)
        {
            nameLabel.text = Localization.Localize(PPTier.description);
            quantityLabel.text = PPTier.quantity.ToString("#,##0");

            if (!String.IsNullOrEmpty(PPTier.saleString))
            {
                NGUITools.SetActive(saleBadgeObject,true);
                saleBadgeLabel.text = Localization.Localize(PPTier.saleString);
            }
            else
            {
                NGUITools.SetActive(saleBadgeObject,false);
            }
            if (!String.IsNullOrEmpty(PPTier.promoString))
            {
                NGUITools.SetActive(promoBadge,true);
                promoLabel.text = Localization.Localize(PPTier.promoString);
            }
            else
            {
                NGUITools.SetActive(promoBadge,false);
            }
            if (promoTimer != null)
            {
                // The timer is shown only for expiring tiers, and UpdateTimer acts only while the
                // timer is active.
                if (PPTier.Expires)
                {
                    NGUITools.SetActive(promoTimer.gameObject,true);
                    UpdateTimer();
                }
                else
                {
                    NGUITools.SetActive(promoTimer.gameObject,false);
                }
            }

            GoogleProductTemplate retrievedProduct = GooglePlayStoreWrapper.getGoogleProduct(PPTier.appStoreID);
            string[] priceParts;
            if(retrievedProduct != null)  
            {
                priceParts = splitPriceString(retrievedProduct.price);
                // splitPriceString returns the prefix first and the number second, so the number
                // is passed first and the symbol last.
                costLabel.SetCurrencyLabel(priceParts[1].ToString(), retrievedProduct.priceCurrencyCode, priceParts[0].ToString());
            }
            else
            {
                // Fallback price: a product of 1234.5 is shown as "1,234.50" with "$" in USD.
                costLabel.SetCurrencyLabel((PPTier.credits*PPTier.conversion).ToString("#,##0.00"), "USD", "$");
            }

            // A sale item names another premium purchase whose price is shown in the sale label.
            // If it cannot be found, the sale price is hidden.
            if (!String.IsNullOrEmpty(PPTier.saleItem))
            {
                Inventory.PremiumPurchase salePP = myProfileManager.currentProfile.inventory.getPremiumPurchaseByID(PPTier.saleItem);
                if (salePP != null)
                {
                    NGUITools.SetActive(saleCostObject, true);
                    GoogleProductTemplate retrievedSaleProduct = GooglePlayStoreWrapper.getGoogleProduct(salePP.appStoreID);
                    if(retrievedSaleProduct != null) 
                    {
                        priceParts = splitPriceString(retrievedSaleProduct.price);
                        saleCostLabel.SetCurrencyLabel(priceParts[1].ToString(), retrievedSaleProduct.priceCurrencyCode, priceParts[0].ToString());
                    }
                    else
                    {
                        saleCostLabel.SetCurrencyLabel((salePP.credits*salePP.conversion).ToString("#,##0.00"), "USD", "$");
                    }
                }
                else
                {
                    NGUITools.SetActive(saleCostObject, false);
                }
            }
            else
            {
                NGUITools.SetActive(saleCostObject, false);
            }
        }
    }

    /// <summary>
    /// Splits a price at its first numeric character into the text before it and the rest. "$4.99"
    /// gives "$" and "4.99"; "4,99 €" gives an empty prefix and the whole string; "" gives two
    /// empty strings. A string with no digit comes back whole as the first part, with an empty
    /// second part.
    /// </summary>
    private string[] splitPriceString(string price)
    {
        if(price.Length == 0)
        {
            return new string[]{string.Empty,string.Empty};
        }
        for(int i = 0; i < price.Length; i++)
        {
            char c = price[i];
            if(Char.IsNumber(c))
            {
                if(i>0)
                {
                    return new string[]{price.Substring(0,i),price.Substring(i)};
                }
                else 
                {
                    return new string[]{string.Empty,price};
                }
            }
        }
        return new string[]{price,string.Empty};
    }

    void OnLocalize(Localization loc)
    {
        setCurrencyLabels();
    }

    /// <summary>
    /// Fetches the purchase loader once and fades it in, then asks the tier to purchase, passing
    /// the store along.
    /// </summary>
    public void Purchase()
    {

        Debug.Log("Purchase Called");
        if (PPTier != null)
        {
            if (PurchaseLoader == null)
            {
                PurchaseLoader = GuiManager.current.getGui("purchase_loader") as Gui_ActivityBlocker;
            }

            if (PurchaseLoader != null)
            {
                PurchaseLoader.FadeIn();
            }

            PPTier.RequestPurchase(Store);
        }
    }

    void OnEnable()
    {
        setCurrencyLabels();
    }

    void Update()
    {
        UpdateTimer();
    }

    public void UpdateTimer()
    {
        if (promoTimer != null && NGUITools.GetActive(promoTimer.gameObject) && PPTier != null)
        {
            // Expiry disables the buy button; nothing here enables it again.
            if (PPTier.IsExpired)
            {
                buyButton.isEnabled = false;
            }

            promoTimer.text = PPTier.TimeRemaining;
        }
    }
}
