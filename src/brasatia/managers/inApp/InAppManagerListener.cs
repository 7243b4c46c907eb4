namespace brasatia.managers.inApp
{
	/// <summary>
	/// The screen currently waiting on the store (shop, end-of-run prompt) hears purchases through this.
	/// </summary>
	public interface InAppManagerListener
	{
		void purchaseFailed(string error);
		void purchaseCancelled(string error);
		void purchaseSuccessful(ShopProduct product, PurchaseType purchaseType);
		void restoreTransactionsFailed(string error);
		void restoreTransactionsFinished();
		void productQueryStateChanged();
	}
}
