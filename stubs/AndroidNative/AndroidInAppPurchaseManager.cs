// Stand-in for Android Native's AndroidInAppPurchaseManager: there is no Play Store here; it connects, lists the SKUs it is handed without details (no store gives any), and a purchase ends cancelled unless a test has paid for it with SetPurchase.
using System;
using System.Collections.Generic;

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	private static List<string> paid = new List<string>();
	private static int orders;

	public bool IsConnected;
	public List<string> products = new List<string>();
	public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

	public event Action<BillingResult> OnBillingConnectFinished;
	public event Action<BillingResult> OnRetrieveProductsFinished;
	public event Action<BillingResult> OnProductPurchased;
	public event Action<BillingResult> OnProductConsumed;

	public static void SetPurchase(string SKU)
	{
		paid.Add(SKU);
	}

	public void addProduct(string SKU)
	{
		products.Add(SKU);
	}

	public GoogleProductTemplate GetProductDetails(string SKU)
	{
		return null;
	}

	public void loadStore()
	{
		IsConnected = true;
		Raise(OnBillingConnectFinished, new BillingResult(BillingResult.OK, "Setup successful.", null));
	}

	public void retrieveProductDetails()
	{
		Raise(OnRetrieveProductsFinished, new BillingResult(BillingResult.OK, "Inventory refresh done.", null));
	}

	public void purchase(string SKU)
	{
		if (!paid.Remove(SKU))
		{
			Raise(OnProductPurchased, new BillingResult(BillingResult.USER_CANCELED, "User canceled.", null));
			return;
		}
		GooglePurchaseTemplate bought = new GooglePurchaseTemplate { SKU = SKU, orderId = "order." + ++orders };
		purchases.Add(bought);
		Raise(OnProductPurchased, new BillingResult(BillingResult.OK, "Purchase successful.", bought));
	}

	public void consume(string SKU)
	{
		GooglePurchaseTemplate bought = purchases.Find(p => p.SKU == SKU);
		purchases.Remove(bought);
		Raise(OnProductConsumed, new BillingResult(bought == null ? BillingResult.ITEM_NOT_OWNED : BillingResult.OK, bought == null ? "Item not owned." : "Consumed.", bought));
	}

	private static void Raise(Action<BillingResult> handler, BillingResult result)
	{
		if (handler != null)
		{
			handler(result);
		}
	}
}
