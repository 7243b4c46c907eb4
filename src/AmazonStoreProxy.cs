/*
 * Adapts the Amazon in-app purchase plugin to the game's InAppProxy interface. The constructor
 * creates the GameObject that hosts AmazonIAPManager and fixes the SKU prefix. enable() and
 * disable() attach and detach handlers on that manager's static events. loadIAPCoinList requests
 * item data, and the response becomes the product list that later purchase and purchase-update
 * receipts are matched against before the listener hears of them. Purchases start only after the
 * SDK has reported itself available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

internal class AmazonStoreProxy : InAppProxy
{
	/// <summary>
	/// The bundle identifier plus a dot, added to game identifiers going out and stripped from SKUs
	/// coming back. For example, "double_coins" is sent as "&lt;bundle id&gt;.double_coins". It is
	/// static and set in the constructor, so an instance must exist before any prefixing.
	/// </summary>
	private static string s_skuPrefix;

	private readonly InAppListener m_listener;



	/// <summary>
	/// Stays false until onSdkAvailable reports true, and tryPurchase refuses purchases until then.
	/// </summary>
	private bool m_sdkAvailable;



	/// <summary>
	/// Replaced wholesale by each item data response, and every receipt is looked up here.
	/// </summary>
	private List<StoreProductInfo> m_products;

	public AmazonStoreProxy(InAppListener listener)
	{
		m_listener = listener;
		UnityEngine.GameObject iapManagerObject = new UnityEngine.GameObject("AmazonIAPManager");
		iapManagerObject.AddComponent<AmazonIAPManager>();
		s_skuPrefix = BuildInfo.Current.bundleIdentifier + ".";
	}

	public void loadIAPCoinList(string[] productIdentifiers)
	{
		AmazonIAP.initiateItemDataRequest(productIdentifiers.Select((string x) => s_skuPrefix + x).ToArray());
	}

	public void enable()
	{
		AmazonIAPManager.itemDataRequestFinishedEvent += onItemDataRequestFinished;

		AmazonIAPManager.itemDataRequestFailedEvent += onItemDataRequestFailed;

		AmazonIAPManager.purchaseSuccessfulEvent += onPurchaseSuccessful;

		// Purchase failures go straight to the listener. The matching removal in disable() works
		// because delegates compare by target and method.
		AmazonIAPManager.purchaseFailedEvent += m_listener.purchaseFailed;

		AmazonIAPManager.purchaseUpdatesRequestFailedEvent += onPurchaseUpdatesRequestFailed;

		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += onPurchaseUpdatesRequestSuccessful;

		AmazonIAPManager.onSdkAvailableEvent += onSdkAvailable;
	}

	public void disable()
	{
		AmazonIAPManager.itemDataRequestFinishedEvent -= onItemDataRequestFinished;

		AmazonIAPManager.itemDataRequestFailedEvent -= onItemDataRequestFailed;

		AmazonIAPManager.purchaseSuccessfulEvent -= onPurchaseSuccessful;

		AmazonIAPManager.purchaseFailedEvent -= m_listener.purchaseFailed;

		AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= onPurchaseUpdatesRequestFailed;

		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= onPurchaseUpdatesRequestSuccessful;

		AmazonIAPManager.onSdkAvailableEvent -= onSdkAvailable;
	}

	private void onItemDataRequestFailed()
	{
		m_listener.productListRequestFailed("unknown");
	}

	/// <summary>
	/// Each valid receipt is reported as a restore, with isRestore set to true.
	/// </summary>
	private void onPurchaseUpdatesRequestSuccessful(List<string> revoked, List<AmazonReceipt> valid)
	{
		foreach (AmazonReceipt receipt in valid)
		{
			processReceipt(receipt, true);
		}
	}

	private void onPurchaseUpdatesRequestFailed()
	{
	}

	private void onSdkAvailable(bool available)
	{
		m_sdkAvailable = available;
	}

	private void onItemDataRequestFinished(List<string> unavailableItems, List<AmazonItem> availableItems)
	{
		List<StoreProductInfo> products = (from x in availableItems
			select toProductInfo(x)).ToList<StoreProductInfo>();
		m_products = products;
		m_listener.productListReceived(products);
	}

	private void onPurchaseSuccessful(AmazonReceipt receipt)
	{
		processReceipt(receipt, false);
	}

	private void processReceipt(AmazonReceipt receipt, bool isRestore)
	{
		// Strips the prefix from the SKU so it compares with the bare identifiers in m_products. A
		// receipt for a product missing from the last item list is logged and not reported.
		StoreProductInfo product = m_products.Find((StoreProductInfo y) => y.ProductIdentifier == receipt.sku.Substring(s_skuPrefix.Length));
		if (product == null)
		{
			UnityEngine.Debug.LogError("Could not find product identifier: " + receipt.sku);
			return;
		}
		m_listener.purchaseSuccessful(product, isRestore);
	}

	private StoreProductInfo toProductInfo(AmazonItem amazonItem)
	{
		// Turns the localized price text into an invariant decimal by scanning right to left. The
		// first ',' or '.' met becomes the decimal point, any earlier separator is dropped, and
		// every other non-digit is removed. For example, "1.234,56 €" yields "1234.56" and "$0.99"
		// yields "0.99".
		StringBuilder priceBuilder = new StringBuilder(amazonItem.price);
		bool seenSeparator = false;
		for (int i = priceBuilder.Length - 1; i >= 0; i--)
		{
			if (priceBuilder[i] == ',' || priceBuilder[i] == '.')
			{
				if (seenSeparator)
				{
					priceBuilder.Remove(i, 1);
				}
				else
				{
					priceBuilder[i] = '.';
					seenSeparator = true;
				}
			}
			else if (!char.IsDigit(priceBuilder[i]) && priceBuilder[i] != '.')
			{
				priceBuilder.Remove(i, 1);
			}
		}
		float price = float.Parse(priceBuilder.ToString(), CultureInfo.InvariantCulture);
		// The display price keeps the store's original text, and the currency is whatever remains
		// once the number is removed.
		return new StoreProductInfo(amazonItem.title, price, amazonItem.price, amazonItem.sku.Substring(s_skuPrefix.Length), extractCurrency(amazonItem.price));
	}

	private string extractCurrency(string price)
	{
		// Removes each run of digits, a separator and digits. For example, "$0.99" leaves "$" and
		// "0,99 €" leaves " €".
		return Regex.Replace(price, "\\d+[\\.,]\\d*", string.Empty);
	}

	public bool tryPurchase(string productIdentifier)
	{
		productIdentifier = s_skuPrefix + productIdentifier;
		if (m_sdkAvailable)
		{
			AmazonIAP.initiatePurchaseRequest(productIdentifier);
			return true;
		}
		return false;
	}

	/// <summary>
	/// There is nothing to consume on this store, so the call is ignored.
	/// </summary>
	public void markConsummed(string productIdentifier)
	{
	}

	/// <summary>
	/// No manual restore is offered, because restores arrive through the purchase-updates event, in
	/// line with hasAutomaticRestore returning true.
	/// </summary>
	public bool restorePurchasedProducts()
	{
		return false;
	}

	public bool hasAutomaticRestore()
	{
		return true;
	}
}
