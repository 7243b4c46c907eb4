// Stand-in for Prime31's GooglePurchase and GoogleSkuInfo (not Prime31's code): a purchase and a product as the store reports them.
public class GooglePurchase
{
	public enum GooglePurchaseState
	{
		Purchased,
		Canceled,
		Refunded
	}

	public string productId { get; set; }

	public GooglePurchaseState purchaseState { get; set; }

	/// <summary>The purchase as the store's JSON text, and the store's base64 signature of that text.</summary>
	public string originalJson { get; set; }

	public string signature { get; set; }
}

public class GoogleSkuInfo
{
	public string productId { get; set; }

	public string title { get; set; }

	public string price { get; set; }
}
