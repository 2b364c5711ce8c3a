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
	public const int ITEM_NOT_OWNED = 8;

	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}

	public bool isSuccess
	{
		get { return response == OK; }
	}

	public bool isFailure
	{
		get { return response != OK; }
	}
}
