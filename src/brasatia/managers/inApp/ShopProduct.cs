namespace brasatia.managers.inApp
{
	/// <summary>
	/// A store product: its id and the price data the store sent back (null until then).
	/// </summary>
	public abstract class ShopProduct
	{
		public abstract string StoreProductId
		{
			get;
		}

		public abstract StoreProductInfo StoreData
		{
			get;
			set;
		}
	}
}
