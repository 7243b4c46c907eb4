using brasatia.managers.inApp;

public class CoinPackProduct : ShopProduct
{
	public readonly int CoinAmount;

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

	public CoinPackProduct(int amount, string productId, int dollarCents)
	{
		this.CoinAmount = amount;
		this.StoreProductId = productId;
		this.PriceCents = dollarCents;
	}
}
