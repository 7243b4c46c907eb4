/*
 * Implements InAppManagerListener with empty methods, so InAppManager always has a listener to
 * call when no real one is registered.
 */
using brasatia.managers.inApp;

internal class NullInAppListener : InAppManagerListener
{
	public NullInAppListener()
	{
	}

	public void purchaseFailed(string error)
	{
	}

	public void purchaseCancelled(string error)
	{
	}

	public void purchaseSuccessful(ShopProduct product, PurchaseType purchaseType)
	{
	}

	public void restoreTransactionsFailed(string error)
	{
	}

	public void restoreTransactionsFinished()
	{
	}

	public void productQueryStateChanged()
	{
	}
}
