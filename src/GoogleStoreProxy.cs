/*
 * Adapts the Google Play billing plugin to the InAppProxy interface. The constructor starts
 * billing with the build's license key and automatic signature checks. enable() and disable()
 * attach and detach handlers on GoogleIABManager's static events. Inventory requests made before
 * billing is confirmed are held and replayed by onBillingSupported. A successful query replaces
 * the product list and then replays owned purchases as restores, and each purchase is matched
 * against that list before the listener hears of it. Purchases and consumption are refused until
 * billing is supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

internal class GoogleStoreProxy : InAppProxy
{




	private const string ProductPrefix = "brasatia_";

	private readonly InAppListener m_listener;



	private bool m_billingSupported;



	private List<StoreProductInfo> m_products;

	/// <summary>
	/// Holds the last identifiers requested before billing was confirmed, and a second early
	/// request overwrites the first.
	/// </summary>
	private string[] m_pendingProductIdentifiers;

	public GoogleStoreProxy(InAppListener listener)
	{
		m_listener = listener;
		GoogleIAB.setAutoVerifySignatures(true);
		GoogleIAB.init(BuildInfo.Current.googlePlayLicenseKey);
	}

	public void loadIAPCoinList(string[] productIdentifiers)
	{
		if (!m_billingSupported)
		{
			m_pendingProductIdentifiers = productIdentifiers;
		}
		else
		{
			// Store ids are "brasatia_" plus the game identifier; for example, "double_coins"
			// becomes "brasatia_double_coins".
			GoogleIAB.queryInventory(productIdentifiers.Select((string x) => "brasatia_" + x).ToArray());
		}
	}

	public void enable()
	{
		// When billing is not supported, the listener receives it as a coin list loading error.
		GoogleIABManager.billingNotSupportedEvent += m_listener.onErrorLoadingCoinList;

		GoogleIABManager.billingSupportedEvent += onBillingSupported;

		GoogleIABManager.queryInventorySucceededEvent += onQueryInventorySucceeded;

		GoogleIABManager.queryInventoryFailedEvent += m_listener.productListRequestFailed;

		GoogleIABManager.purchaseSucceededEvent += onPurchaseSucceeded;

		GoogleIABManager.purchaseFailedEvent += m_listener.purchaseFailed;
	}

	public void disable()
	{
		GoogleIABManager.billingNotSupportedEvent -= m_listener.onErrorLoadingCoinList;

		GoogleIABManager.billingSupportedEvent -= onBillingSupported;

		GoogleIABManager.queryInventorySucceededEvent -= onQueryInventorySucceeded;

		GoogleIABManager.queryInventoryFailedEvent -= m_listener.productListRequestFailed;

		GoogleIABManager.purchaseSucceededEvent -= onPurchaseSucceeded;

		GoogleIABManager.purchaseFailedEvent -= m_listener.purchaseFailed;
	}

	private void onBillingSupported()
	{
		m_billingSupported = true;
		if (m_pendingProductIdentifiers != null)
		{
			// m_billingSupported is already true, so this call queries the store instead of
			// storing the list again.
			loadIAPCoinList(m_pendingProductIdentifiers);
			m_pendingProductIdentifiers = null;
		}
	}

	private void onQueryInventorySucceeded(List<GooglePurchase> googlePurchases, List<GoogleSkuInfo> googleSkuInfos)
	{
		List<StoreProductInfo> products = (from x in googleSkuInfos
			select toProductInfo(x)).ToList<StoreProductInfo>();
		// The list must be in place before restorePurchases, because processPurchase looks
		// products up in it.
		m_products = products;
		m_listener.productListReceived(products);
		restorePurchases(googlePurchases);
	}

	private void restorePurchases(List<GooglePurchase> googlePurchases)
	{
		foreach (GooglePurchase purchase in googlePurchases)
		{
			processPurchase(purchase, true);
		}
	}

	private void onPurchaseSucceeded(GooglePurchase googlePurchase)
	{
		processPurchase(googlePurchase, false);
	}

	private void processPurchase(GooglePurchase googlePurchase, bool isRestore)
	{
		// Only purchases in the Purchased state are reported, and others are ignored without
		// logging.
		if (googlePurchase.purchaseState != GooglePurchase.GooglePurchaseState.Purchased)
		{
			return;
		}
		// Strips the nine-character "brasatia_" prefix so the id compares with the bare
		// identifiers in m_products. Unknown ids are logged and dropped.
		StoreProductInfo product = m_products.Find((StoreProductInfo y) => y.ProductIdentifier == googlePurchase.productId.Substring("brasatia_".Length));
		if (product == null)
		{
			UnityEngine.Debug.LogError("Could not find product identifier: " + googlePurchase.productId);
			return;
		}
		m_listener.purchaseSuccessful(product, isRestore);
	}

	private StoreProductInfo toProductInfo(GoogleSkuInfo googleSkuInfo)
	{
		// Scans right to left: the first separator met becomes '.', earlier separators are removed
		// and other non-digits are dropped. For example, "US$1,299.00" gives "1299.00".
		StringBuilder priceBuilder = new StringBuilder(googleSkuInfo.price);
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
		return new StoreProductInfo(googleSkuInfo.title, price, googleSkuInfo.price, googleSkuInfo.productId.Substring("brasatia_".Length), extractCurrency(googleSkuInfo.price));
	}

	private string extractCurrency(string price)
	{
		// Removes each run of digits, a separator and digits and keeps the rest as the currency;
		// for example, "€0,99" leaves "€".
		return Regex.Replace(price, "\\d+[\\.,]\\d*", string.Empty);
	}

	public bool tryPurchase(string productIdentifier)
	{
		UnityEngine.Debug.Log("tryPurchase " + productIdentifier);
		productIdentifier = "brasatia_" + productIdentifier;
		if (m_billingSupported)
		{
			GoogleIAB.purchaseProduct(productIdentifier);
			return true;
		}
		return false;
	}

	public void markConsummed(string productIdentifier)
	{
		// Before billing is supported, nothing is consumed.
		if (!m_billingSupported)
		{
			return;
		}
		productIdentifier = "brasatia_" + productIdentifier;
		GoogleIAB.consumeProduct(productIdentifier);
	}

	/// <summary>
	/// Returns false because owned purchases come back as restores with each inventory query, in
	/// line with hasAutomaticRestore.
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
