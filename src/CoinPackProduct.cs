/*
 * Describes one purchasable coin pack: the coins it grants, its store id and its price in cents.
 * Store data can be attached after construction.
 */
using brasatia.managers.inApp;

public class CoinPackProduct : ShopProduct
{
	public readonly int CoinAmount;

	private string storeProductId;

	private int priceCents;

	/// <summary>
	/// Null until assigned through StoreData. InAppManager clears it before each product query and
	/// fills it from the store's product list.
	/// </summary>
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

	public CoinPackProduct(int amount, string productId, int dollarCents)
	{
		this.CoinAmount = amount;
		this.storeProductId = productId;
		this.PriceCents = dollarCents;
	}
}
