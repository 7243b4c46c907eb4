// Stand-in for Prime31's AmazonItem and AmazonReceipt (not Prime31's code): a product and a purchase as the store reports them.
public class AmazonItem
{
	public string sku { get; set; }

	public string title { get; set; }

	public string price { get; set; }
}

public class AmazonReceipt
{
	public string sku { get; set; }
}
