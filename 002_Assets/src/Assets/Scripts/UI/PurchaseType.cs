public static class PurchaseType
{
	public const StoreData.CurrencyType RESOURCE = StoreData.CurrencyType.PURCHASE_RESOURCES;
}
