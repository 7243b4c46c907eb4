using System.Collections.Generic;

/// <summary>
/// What a store proxy reports back (InAppManager): the product list, purchases and their failures.
/// The string handlers are added straight to the billing plug-ins' events.
/// </summary>
public interface InAppListener
{
	void productListReceived(List<StoreProductInfo> productList);
	void productListRequestFailed(string error);
	void onErrorLoadingCoinList(string error);
	void purchaseSuccessful(StoreProductInfo inAppProduct, bool isRestore);
	void purchaseFailed(string error);
	void purchaseCancelled(string error);
	void restoreTransactionsFailed(string error);
	void restoreTransactionsFinished();
}
