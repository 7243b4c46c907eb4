// Stand-in for Prime31's GoogleIABManager (not Prime31's code): the events Google Play billing answers with.
using System;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// Here billingNotSupportedEvent and queryInventoryFailedEvent never fire; the plugin raises them
/// when billing or an inventory query fails.
/// </summary>
public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;

	public static event Action<string> billingNotSupportedEvent;

	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;

	public static event Action<string> queryInventoryFailedEvent;

	public static event Action<GooglePurchase> purchaseSucceededEvent;

	public static event Action<string> purchaseFailedEvent;

	internal static void postBillingSupported()
	{
		PluginHost.Post(() =>
		{
			if (billingSupportedEvent != null) billingSupportedEvent();
		});
	}

	internal static void postQueryInventory(List<GooglePurchase> owned, List<GoogleSkuInfo> products)
	{
		PluginHost.Post(() =>
		{
			if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(owned, products);
		});
	}

	internal static void postPurchase(GooglePurchase purchase, string error)
	{
		PluginHost.Post(() =>
		{
			if (error == null)
			{
				if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
			}
			else if (purchaseFailedEvent != null)
			{
				purchaseFailedEvent(error);
			}
		});
	}
}
