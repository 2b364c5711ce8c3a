// Stand-in for Android Native's AndroidInAppPurchaseManager: there is no Play Store here; it connects, is handed the SKUs without giving their details (no store gives any), and a purchase ends cancelled unless a test has paid for it with SetPurchase.
using System;
using System.Collections.Generic;

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	private static List<string> paid = new List<string>();
	private static int orders;

	public event Action<BillingResult> OnBillingConnectFinished;
	public event Action<BillingResult> OnProductPurchased;

	public static void SetPurchase(string SKU)
	{
		paid.Add(SKU);
	}

	public void addProduct(string SKU)
	{
	}

	public GoogleProductTemplate GetProductDetails(string SKU)
	{
		return null;
	}

	public void loadStore()
	{
		Raise(OnBillingConnectFinished, new BillingResult(BillingResult.OK, null));
	}

	public void retrieveProductDetails()
	{
	}

	public void purchase(string SKU)
	{
		if (!paid.Remove(SKU))
		{
			Raise(OnProductPurchased, new BillingResult(BillingResult.USER_CANCELED, null));
			return;
		}
		GooglePurchaseTemplate bought = new GooglePurchaseTemplate { SKU = SKU, orderId = "order." + ++orders };
		Raise(OnProductPurchased, new BillingResult(BillingResult.OK, bought));
	}

	/// <summary>
	/// Does nothing, unlike the plugin, which asks Google Play to consume the purchase.
	/// </summary>
	public void consume(string SKU)
	{
	}

	private static void Raise(Action<BillingResult> handler, BillingResult result)
	{
		if (handler != null)
		{
			handler(result);
		}
	}
}
