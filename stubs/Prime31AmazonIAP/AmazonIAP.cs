// Stand-in for Prime31's AmazonIAP (not Prime31's code): Amazon in-app purchasing that sells nothing unless a test sets it.
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Unpaid by default: item data requests and purchases fail. Test hooks, called only by tests:
/// <see cref="SetItems"/> and <see cref="SetPurchaseResult"/>.
/// </summary>
public static class AmazonIAP
{
	private static List<AmazonItem> s_items;
	private static AmazonReceipt s_nextReceipt;

	/// <summary>Test hook: the items the store lists (null: item data requests fail).</summary>
	public static void SetItems(List<AmazonItem> items)
	{
		s_items = items;
	}

	/// <summary>Test hook: the next initiatePurchaseRequest of receipt.sku succeeds with this receipt (once).</summary>
	public static void SetPurchaseResult(AmazonReceipt receipt)
	{
		s_nextReceipt = receipt;
	}

	public static void initiateItemDataRequest(string[] items)
	{
		if (s_items == null)
		{
			AmazonIAPManager.postItemData(null, null);
			return;
		}
		AmazonIAPManager.postItemData(items.Where(sku => !s_items.Any(i => i.sku == sku)).ToList(), s_items.Where(i => items.Contains(i.sku)).ToList());
	}

	public static void initiatePurchaseRequest(string sku)
	{
		if (s_nextReceipt == null || s_nextReceipt.sku != sku)
		{
			AmazonIAPManager.postPurchase(null, "purchase failed: " + sku);
			return;
		}
		AmazonReceipt receipt = s_nextReceipt;
		s_nextReceipt = null;
		AmazonIAPManager.postPurchase(receipt, null);
	}
}
