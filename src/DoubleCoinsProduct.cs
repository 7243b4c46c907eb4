/*
 * Describes the store product that turns on double coins: a store id and a price in cents, with
 * store data attached later. Unlike a coin pack it carries no coin amount.
 */
using brasatia.managers.inApp;

public class DoubleCoinsProduct : ShopProduct
{
	private string storeProductId;

	private int priceCents;

	private StoreProductInfo storeData;

	public override string StoreProductId
	{
		get
		{
			return this.storeProductId;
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

	public override StoreProductInfo StoreData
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
		this.storeProductId = productId;
		this.PriceCents = dollarCents;
	}
}
