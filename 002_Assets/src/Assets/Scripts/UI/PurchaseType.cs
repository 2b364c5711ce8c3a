/// <summary>
/// Constant alias for the store's premium-purchase currency type.
/// </summary>
public static class PurchaseType
{
	public const StoreData.CurrencyType PREMIUM = StoreData.CurrencyType.PURCHASE_PREMIUM;
}
