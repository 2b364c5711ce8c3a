/// <summary>
/// Wraps the Android billing manager. init attaches the connect and purchase handlers, adds the
/// store ID of every premium purchase in a new Inventory, and loads the store. On connect, isInited
/// records success, and only then are product details fetched. When a purchase returns, the
/// "purchase_loader" GUI fades out. On success, each profile premium purchase matching the SKU is
/// processed, completed by order ID and reported to analytics, then the SKU is consumed. On
/// failure, the analytics click flag is cleared. The handlers are attached only by init.
/// </summary>
public class GooglePlayStoreWrapper
{
	public static bool isInited = false;

	public static void init()
	{
		AndroidInAppPurchaseManager store = AndroidInAppPurchaseManager.instance;
		store.OnBillingConnectFinished += OnBillingConnectFinished;
		store.OnProductPurchased += OnProductPurchased;
		foreach (Inventory.PremiumPurchase purchase in new Inventory().premiumpurchases)
		{
			store.addProduct(purchase.appStoreID);
		}
		store.loadStore();
	}

	public static void purchase(string SKU)
	{
		AndroidInAppPurchaseManager.instance.purchase(SKU);
	}

	public static GoogleProductTemplate getGoogleProduct(string SKU)
	{
		return AndroidInAppPurchaseManager.instance.GetProductDetails(SKU);
	}

	private static void OnBillingConnectFinished(BillingResult result)
	{
		isInited = result.isSuccess;
		if (isInited)
		{
			AndroidInAppPurchaseManager.instance.retrieveProductDetails();
		}
	}

	private static void OnProductPurchased(BillingResult result)
	{
		Gui_ActivityBlocker loader = GuiManager.current.getGui("purchase_loader") as Gui_ActivityBlocker;
		if (loader != null)
		{
			loader.FadeOut();
		}
		if (result.isSuccess)
		{
			foreach (Inventory.PremiumPurchase purchase in myProfileManager.currentProfile.inventory.premiumpurchases)
			{
				if (purchase.appStoreID == result.purchase.SKU)
				{
					Main.ProcessOrdersPassThrough(result.purchase.orderId);
					Main.CompleteOrder(result.purchase.orderId, purchase);
					Analytics.PurchaseSuccessful(Analytics.PurchaseType, Analytics.PurchaseLocation, purchase);
				}
			}
			AndroidInAppPurchaseManager.instance.consume(result.purchase.SKU);
		}
		else
		{
			Analytics.clickedPurchaseButton = false;
		}
	}
}
