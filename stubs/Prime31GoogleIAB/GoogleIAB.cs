// Stand-in for Prime31's GoogleIAB (not Prime31's code): Google Play billing that sells nothing unless a test sets it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Unpaid by default: init answers billing supported, queryInventory lists the asked products that the store's
/// listing holds, purchaseProduct is cancelled, nothing is owned. Test hook, called only by tests:
/// <see cref="SetPurchaseResult"/>.
/// With setAutoVerifySignatures(true) a purchase counts only if its signature of originalJson verifies
/// against the key given to init (RSA, SHA1), as on the device; the stand-in makes no signature.
/// </summary>
public static class GoogleIAB
{
	private static string s_publicKey;
	private static bool s_verifySignatures;
	// The store's listing, as its console holds it: the game's products at the game's own prices (InAppManager).
	private static readonly List<GoogleSkuInfo> s_listing = new[] { "buy_10000_coins $0.99", "buy_25000_coins $1.99",
		"buy_60000_coins $4.99", "buy_220000_coins $9.99", "buy_650000_coins $19.99", "buy_2500000_coins $49.99", "double_coins $2.99" }
		.Select(x => x.Split(' ')).Select(x => new GoogleSkuInfo { productId = "brasatia_" + x[0], title = x[0], price = x[1] }).ToList();
	private static readonly List<GooglePurchase> s_owned = new List<GooglePurchase>();
	private static GooglePurchase s_nextPurchase;

	/// <summary>Test hook: the next purchaseProduct of purchase.productId answers with this purchase (once).</summary>
	public static void SetPurchaseResult(GooglePurchase purchase)
	{
		s_nextPurchase = purchase;
	}

	public static void init(string publicKey)
	{
		s_publicKey = publicKey;
		GoogleIABManager.postBillingSupported();
	}

	public static void setAutoVerifySignatures(bool shouldVerify)
	{
		s_verifySignatures = shouldVerify;
	}

	public static void queryInventory(string[] skus)
	{
		GoogleIABManager.postQueryInventory(s_owned.Where(p => skus.Contains(p.productId) && verified(p)).ToList(), s_listing.Where(p => skus.Contains(p.productId)).ToList());
	}

	public static void purchaseProduct(string sku)
	{
		if (s_owned.Any(p => p.productId == sku))
		{
			GoogleIABManager.postPurchase(null, "item already owned: " + sku);
			return;
		}
		if (s_nextPurchase == null || s_nextPurchase.productId != sku)
		{
			GoogleIABManager.postPurchase(null, "purchase cancelled: " + sku);
			return;
		}
		GooglePurchase purchase = s_nextPurchase;
		s_nextPurchase = null;
		if (!verified(purchase))
		{
			GoogleIABManager.postPurchase(null, "signature verification failed: " + sku);
			return;
		}
		s_owned.Add(purchase);
		GoogleIABManager.postPurchase(purchase, null);
	}

	public static void consumeProduct(string sku)
	{
		s_owned.RemoveAll(p => p.productId == sku);
	}

	private static bool verified(GooglePurchase purchase)
	{
		if (!s_verifySignatures)
		{
			return true;
		}
		try
		{
			using (RSA rsa = RSA.Create())
			{
				rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(s_publicKey), out _);
				return rsa.VerifyData(Encoding.UTF8.GetBytes(purchase.originalJson), Convert.FromBase64String(purchase.signature), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
			}
		}
		catch (Exception)
		{
			// No key, or a key, signature or text that is not well formed: not verified.
			return false;
		}
	}
}
