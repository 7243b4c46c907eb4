/// <summary>
/// Holds a store product's title, numeric price, display price and identifier, plus a description
/// and a currency that can be set later.
/// </summary>
public class StoreProductInfo
{
	public readonly string Title;

	public readonly float Price;

	public readonly string FormattedPrice;

	public readonly string ProductIdentifier;

	/// <summary>
	/// Neither constructor sets Description, so it stays null until assigned.
	/// </summary>
	public string Description;

	public string Currency;

	public StoreProductInfo(string title, float price, string formattedPrice, string productIdentifier, string currency)
	{
		this.Title = title;
		this.Price = price;
		this.FormattedPrice = formattedPrice;
		this.ProductIdentifier = productIdentifier;
		this.Currency = currency;
	}

	public StoreProductInfo(string title, float price, string productIdentifier)
	{
		this.Title = title;
		this.Price = price;
		// The display price is a dollar sign followed by the float's text: a price of 0.99 gives
		// "$0.99" in a culture that uses a period as the decimal separator, and Currency becomes
		// "$".
		this.FormattedPrice = "$" + price;
		this.ProductIdentifier = productIdentifier;
		this.Currency = "$";
	}

	public override string ToString()
	{
		return string.Format("title: {0}, price: {1}, formattedPrice: {2}, productIdentifier: {3}", new object[]
		{
			this.Title,
			this.Price,
			this.FormattedPrice,
			this.ProductIdentifier
		});
	}
}
