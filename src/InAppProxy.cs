/// <summary>
/// One store's billing (Google Play, Amazon, simulated), driven by InAppManager with store-side ids.
/// </summary>
public interface InAppProxy
{
	void loadIAPCoinList(string[] productIdentifiers);
	void enable();
	void disable();
	bool tryPurchase(string productIdentifier);
	void markConsummed(string productIdentifier);
	bool restorePurchasedProducts();
	bool hasAutomaticRestore();
}
