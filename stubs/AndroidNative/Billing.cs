// Stand-in for Android Native's Google Play billing types: a product's details, a purchase, and the result of a billing request.
public class GoogleProductTemplate
{
	public string price;
	public string priceCurrencyCode;
}

public class GooglePurchaseTemplate
{
	public string SKU;
	public string orderId;
}

public class BillingResult
{
	public const int OK = 0;
	public const int USER_CANCELED = 1;

	public int response;
	public GooglePurchaseTemplate purchase;

	public BillingResult(int response, GooglePurchaseTemplate purchase)
	{
		this.response = response;
		this.purchase = purchase;
	}

	public bool isSuccess
	{
		get { return response == OK; }
	}
}
