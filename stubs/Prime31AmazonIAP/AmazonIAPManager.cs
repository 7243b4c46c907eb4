// Stand-in for Prime31's AmazonIAPManager (not Prime31's code): the component whose events Amazon in-app purchasing answers with.
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class AmazonIAPManager : MonoBehaviour
{
	public static event Action<bool> onSdkAvailableEvent;

	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;

	public static event Action itemDataRequestFailedEvent;

	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;

	public static event Action<string> purchaseFailedEvent;

	/// <summary>
	/// Never raised in this stub; Prime31's plug-in raises it, or the failed event, in answer to a
	/// purchase updates request.
	/// </summary>
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;

	public static event Action purchaseUpdatesRequestFailedEvent;

	private void Start()
	{
		// The SDK reports itself once the manager is up.
		if (onSdkAvailableEvent != null) onSdkAvailableEvent(true);
	}

	internal static void postItemData(List<string> unavailable, List<AmazonItem> available)
	{
		PluginHost.Post(() =>
		{
			if (available != null)
			{
				if (itemDataRequestFinishedEvent != null) itemDataRequestFinishedEvent(unavailable, available);
			}
			else if (itemDataRequestFailedEvent != null)
			{
				itemDataRequestFailedEvent();
			}
		});
	}

	internal static void postPurchase(AmazonReceipt receipt, string error)
	{
		PluginHost.Post(() =>
		{
			if (receipt != null)
			{
				if (purchaseSuccessfulEvent != null) purchaseSuccessfulEvent(receipt);
			}
			else if (purchaseFailedEvent != null)
			{
				purchaseFailedEvent(error);
			}
		});
	}
}
