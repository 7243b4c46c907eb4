using brasatia.managers.inApp;

public class DoubleCoinsProduct : ShopProduct
{
	private string storeProductId;

	private int priceCents;

	private StoreProductInfo storeData;

	public string StoreProductId
	{
		get
		{
			return this.storeProductId;
		}
		private set
		{
			this.storeProductId = value;
		}
	}

	public int PriceCents
	{
		get
		{
			return this.priceCents;
		}
		private set
		{
			this.priceCents = value;
		}
	}

	public StoreProductInfo StoreData
	{
		get
		{
			return this.storeData;
		}
		set
		{
			this.storeData = value;
		}
	}

	public DoubleCoinsProduct(string productId, int dollarCents)
	{
		this.StoreProductId = productId;
		this.PriceCents = dollarCents;
	}
}
