/*
 * Runs in-app purchases through a platform proxy, for a fixed catalogue of six coin packs and one
 * double-coins product. Awake gets and enables the proxy, then queries product data. Proxy
 * callbacks attach store data to the matching products, move the query state between PENDING,
 * SUCCESS and FAILED, and notify the current InAppManagerListener. A purchase starts with
 * tryPurchase. On success the registered purchase applier runs first, coin packs are then marked
 * consumed, and finally the listener is told. Product ids are rewritten before they reach the
 * proxy in some builds, and rewritten back when they return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using brasatia.analytics;
using brasatia.statistics.core;
using brasatia.utils;
using UnityEngine;

namespace brasatia.managers.inApp
{
	public class InAppManager : SingletonMonoBehaviour<InAppManager>, InAppListener
	{
		/// <summary>
		/// The product objects are static, so the store data attached to them is shared by every
		/// user of the catalogue.
		/// </summary>
		public static readonly DoubleCoinsProduct COIN_DOUBLER_PRODUCT;

		private static readonly CoinPackProduct[] FULL_COIN_PRODUCT;

		private InAppProxy _inAppProxy;

		/// <summary>
		/// Starts as a do-nothing listener and goes back to one on removeListener, so callbacks
		/// always have a listener to call.
		/// </summary>
		private InAppManagerListener _listener = new NullInAppListener();

		private ProductQueryState _productQueryState;

		/// <summary>
		/// Set by every query; OnApplicationPause compares the current time against it.
		/// </summary>
		private DateTime lastQueryTime = DateTime.MinValue;

		/// <summary>
		/// Recorded by tryPurchase so the cancel and fail analytics can name the product; cleared
		/// after either of them.
		/// </summary>
		private ShopProduct pendingProduct;

		/// <summary>
		/// purchaseSuccessful calls this directly to grant the product, so it must be set through
		/// setPurchaseApplier before a purchase completes.
		/// </summary>
		private Action<ShopProduct> purchaseApplier;

		static InAppManager()
		{
			InAppManager.COIN_DOUBLER_PRODUCT = new DoubleCoinsProduct("double_coins", 299);
			// Packs are in ascending order of coins and price; getEndGameCoinPack takes index 1,
			// the 40000-coin pack for 199 cents.
			CoinPackProduct[] coinsPackArray = new CoinPackProduct[] { new CoinPackProduct(15000, "buy_10000_coins", 99), new CoinPackProduct(40000, "buy_25000_coins", 199), new CoinPackProduct(130000, "buy_60000_coins", 499), new CoinPackProduct(300000, "buy_220000_coins", 999), new CoinPackProduct(750000, "buy_650000_coins", 1999), new CoinPackProduct(2500000, "buy_2500000_coins", 4999) };
			InAppManager.FULL_COIN_PRODUCT = coinsPackArray;
		}

		public InAppManager()
		{
		}

		public static ImmutableList<CoinPackProduct> CoinPacks
		{
			get
			{
				// Each read wraps the shared static array in a new ImmutableList.
				return new ImmutableList<CoinPackProduct>(InAppManager.FULL_COIN_PRODUCT);
			}
		}

		private static IEnumerable<ShopProduct> AllShopProducts
		{
			get
			{
				// Yields the six coin packs and then the doubler, seven products in all.
				return Enumerable.Concat<ShopProduct>(InAppManager.FULL_COIN_PRODUCT, new ShopProduct[] { InAppManager.COIN_DOUBLER_PRODUCT });
			}
		}

		public override void Awake()
		{
			base.Awake();
			this._inAppProxy = PlatformModulesProvider.Current.getInAppProxy(this, this);
			this._inAppProxy.enable();
			this.queryProducts();
		}

		private int coinsPackStorter(CoinPackProduct product1, CoinPackProduct product2)
		{
			// Compares packs by coin amount, smaller amounts first.
			return product1.CoinAmount.CompareTo(product2.CoinAmount);
		}

		public CoinPackProduct getEndGameCoinPack()
		{
			return InAppManager.CoinPacks[1];
		}

		public InAppManager.ProductQueryState getProductQueryState()
		{
			return this._productQueryState;
		}

		public void markConsummed(ShopProduct product)
		{
			this._inAppProxy.markConsummed(InAppManager.patchProductId(product.StoreProductId));
		}

		private void OnApplicationPause(bool pauseStatus)
		{
			if (pauseStatus)
			{
				return;
			}
			// On resume, queries again only when the last query failed or is more than ten minutes
			// old; going into pause does nothing.
			if (this._productQueryState == InAppManager.ProductQueryState.FAILED || (DateTime.Now - this.lastQueryTime).TotalMinutes > 10)
			{
				this.queryProducts();
			}
		}

		private static string patchProductId(string productId)
		{
			// Ids pass unchanged on release builds and on Android. Otherwise "60000" becomes
			// "60001" and "_beta" is appended, so "buy_60000_coins" becomes
			// "buy_60001_coins_beta".
			if (BuildInfo.Current.versionType == BuildInfo.VersionType.RELEASE || Application.platform == RuntimePlatform.Android)
			{
				return productId;
			}
			return string.Concat(productId.Replace("60000", "60001"), "_beta");
		}

		public void productListRequestFailed(string error)
		{
			this._productQueryState = InAppManager.ProductQueryState.FAILED;
			Debug.Log(error);
			this._listener.productQueryStateChanged();
		}

		public void onErrorLoadingCoinList(string error)
		{
			this._productQueryState = InAppManager.ProductQueryState.FAILED;
			Debug.Log(error);
			this._listener.productQueryStateChanged();
		}

		public void purchaseCancelled(string error)
		{
			SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.IAP_BUY_CANCELED, this.pendingProduct);
			this.pendingProduct = null;
			this._listener.purchaseCancelled(error);
		}

		public void purchaseFailed(string error)
		{
			SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.IAP_BUY_FAILED, this.pendingProduct);
			this.pendingProduct = null;
			this._listener.purchaseFailed(error);
		}

		public void purchaseSuccessful(StoreProductInfo inAppProduct, bool isRestore)
		{
			// The store's id is mapped back to a catalogue id before lookup; First throws if no
			// product matches it.
			string productIdentifier = InAppManager.unpatchProductId(inAppProduct.ProductIdentifier);
			ShopProduct shopProduct = Enumerable.First<ShopProduct>(InAppManager.AllShopProducts, (ShopProduct x) => x.StoreProductId == productIdentifier);
			// The product is granted before consumption. Only coin packs are marked consumed, so
			// the doubler stays owned.
			this.purchaseApplier(shopProduct);
			if (Enumerable.Contains<ShopProduct>(InAppManager.FULL_COIN_PRODUCT, shopProduct))
			{
				this.markConsummed(shopProduct);
			}
			if (!isRestore)
			{
				SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.IAP_BUY_CONFIRMED, shopProduct);
			}
			PurchaseType purchaseType = PurchaseType.PURCHASE;
			if (isRestore)
			{
				// Restored purchases are labelled automatic or on-demand according to the proxy.
				purchaseType = (!this._inAppProxy.hasAutomaticRestore() ? PurchaseType.ON_DEMAND_RESTORE : PurchaseType.AUTOMATIC_RESTORE);
			}
			this._listener.purchaseSuccessful(shopProduct, purchaseType);
		}

		public void productListReceived(List<StoreProductInfo> productList)
		{
			IEnumerable<ShopProduct> allShopProducts = InAppManager.AllShopProducts;
			foreach (StoreProductInfo inAppPurchaseProduct in productList)
			{
				string productIdentifier = InAppManager.unpatchProductId(inAppPurchaseProduct.ProductIdentifier);
				// Each product the store reports receives its store data. Products the store
				// leaves out keep the null set by resetProducts, and an id outside the catalogue
				// makes First throw.
				ShopProduct shopProduct = Enumerable.First<ShopProduct>(allShopProducts, (ShopProduct x) => x.StoreProductId == productIdentifier);
				shopProduct.StoreData = inAppPurchaseProduct;
			}
			this._productQueryState = InAppManager.ProductQueryState.SUCCESS;
			this._listener.productQueryStateChanged();
		}

		internal void queryProducts()
		{
			// Clears all store data and switches to PENDING, telling the listener, before sending
			// the new request.
			this.resetProducts();
			// Stamped before the request, so the ten-minute window counts from when the query was
			// sent.
			this.lastQueryTime = DateTime.Now;
			IEnumerable<ShopProduct> allShopProducts = InAppManager.AllShopProducts;
			IEnumerable<string> strs = Enumerable.Select<ShopProduct, string>(allShopProducts, (ShopProduct x) => x.StoreProductId);
			IEnumerable<string> strs1 = strs;
			// Ids are patched for the proxy. The answer comes back through productListReceived or
			// one of the failure callbacks.
			strs = Enumerable.Select<string, string>(strs1, (string x) => InAppManager.patchProductId(x));
			this._inAppProxy.loadIAPCoinList(Enumerable.ToArray<string>(strs));
		}

		private void resetProducts()
		{
			this._productQueryState = InAppManager.ProductQueryState.PENDING;
			foreach (ShopProduct allShopProduct in InAppManager.AllShopProducts)
			{
				allShopProduct.StoreData = null;
			}
			this._listener.productQueryStateChanged();
		}

		public bool restorePurchasedProducts()
		{
			return this._inAppProxy.restorePurchasedProducts();
		}

		public void restoreTransactionsFailed(string error)
		{
			this._listener.restoreTransactionsFailed(error);
		}

		public void restoreTransactionsFinished()
		{
			this._listener.restoreTransactionsFinished();
		}

		public void setListener(InAppManagerListener listener)
		{
			this._listener = listener;
		}

		public void removeListener()
		{
			this._listener = new NullInAppListener();
		}

		public void setPurchaseApplier(Action<ShopProduct> purchaseApplier)
		{
			this.purchaseApplier = purchaseApplier;
		}

		public bool tryPurchase(ShopProduct shopProduct)
		{
			// pendingProduct and the start event are set only when the proxy accepts the request.
			bool flag = this._inAppProxy.tryPurchase(InAppManager.patchProductId(shopProduct.StoreProductId));
			if (flag)
			{
				SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.IAP_BUY_STARTED, shopProduct);
				this.pendingProduct = shopProduct;
			}
			return flag;
		}

		private static string unpatchProductId(string productId)
		{
			// Reverses patchProductId: "buy_60001_coins_beta" becomes "buy_60000_coins" again.
			string str = productId.Replace("_beta", string.Empty).Replace("60001", "60000");
			return str;
		}

		public enum ProductQueryState
		{
			PENDING,
			SUCCESS,
			FAILED
		}
	}
}
