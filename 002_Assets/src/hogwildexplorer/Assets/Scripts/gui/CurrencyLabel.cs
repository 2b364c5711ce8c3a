/*
 * Fills up to three labels with a cost, currency name and currency symbol; any label left
 * unassigned is skipped, so a prefab may show only some of them.
 */
using UnityEngine;

public class CurrencyLabel : MonoBehaviour
{
    public UILabel costLabel;
    public UILabel currencyNameLabel;
    public UILabel currencySymbolLabel;

    public void SetCurrencyLabel(string cost, string currencyName, string currencySymbol)
    {
        if (costLabel != null)
            costLabel.text = cost;

        if (currencyNameLabel != null)
            currencyNameLabel.text = currencyName;

        if (currencySymbolLabel != null)
            currencySymbolLabel.text = currencySymbol;
    }
}
