/*
 * Drives the coin shop page. On show, it binds each coin row to its pack from the in-app manager,
 * hides the coin-doubler buy button and starts a product query. A coins tab click registers this
 * page as the manager's listener and refreshes the display, and the manager calls that refresh
 * again through productQueryStateChanged as the query progresses. Hiding the page removes the
 * listener. Once products are known, rows are bound again and the doubler price is shown, while
 * purchase and restore callbacks report their outcome in popups and refresh the doubler state.
 */
using System;
using UnityEngine;

public class MShopCoins : MShopInterface, brasatia.managers.inApp.InAppManagerListener
{
	private void Awake()
	{
		this.initSounds(SoundEventNames.UiShopCoinsUp, SoundEventNames.UiShopCoinsDown);
		// The restore title and row are removed when the page wakes, so this page shows no restore
		// controls.
		global::UnityEngine.Object.Destroy(this.m_restoreTitle.gameObject);
		global::UnityEngine.Object.Destroy(this.m_restoreRow.gameObject);
	}

	public override void showInterface()
	{
		base.showInterface();
		brasatia.managers.inApp.InAppManager instance = SingletonMonoBehaviour<brasatia.managers.inApp.InAppManager>.Instance;
		brasatia.utils.ImmutableList<CoinPackProduct> list = brasatia.managers.inApp.InAppManager.CoinPacks;
		// Assumes CoinPacks holds at least as many packs as there are rows, since row i shows pack
		// i. The cartouche flag is true for odd indexes: i = 0 gives (1 % 2 == 0), which is false,
		// and i = 1 gives true.
		for (int i = 0; i < this.m_coinRowArray.Length; i++)
		{
			this.m_coinRowArray[i].initRow(list[i], instance);
			this.m_coinRowArray[i].initRowCartouche((i + 1) % 2 == 0);
		}
		// The doubler buy button stays hidden until productListReceived finds store data for the
		// doubler product.
		ObjectHelper.SetActive(this.m_doubleCoinsBuyButton.gameObject, false);
		instance.queryProducts();
		SingletonMonoBehaviour<brasatia.analytics.ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(brasatia.analytics.ApplicationAnalyticsEvent.PAGE_VISITED, AnalyticsPages.SHOP_TEMPO);
	}

	public override void hideInterface()
	{
		base.hideInterface();
		SingletonMonoBehaviour<brasatia.managers.inApp.InAppManager>.Instance.removeListener();
	}

	private void loadIAPCoinList()
	{
		this.m_coinTable.Reposition();
	}

	/// <summary>
	/// Queries again only when the previous query failed, then always refreshes the display, which
	/// also registers this page as the listener.
	/// </summary>
	public void onTabCoinsClicked()
	{
		if (SingletonMonoBehaviour<brasatia.managers.inApp.InAppManager>.Instance.getProductQueryState() == brasatia.managers.inApp.InAppManager.ProductQueryState.FAILED)
		{
			SingletonMonoBehaviour<brasatia.managers.inApp.InAppManager>.Instance.queryProducts();
		}
		this.updateProductDisplay();
	}

	/// <summary>
	/// Refreshes the doubler state, the free-coins panel and the layout, then picks one outcome. No
	/// network shows the network-error popup, a failed query shows the loading-failure popup, and
	/// otherwise the product list is applied. Because the listener is set here, later query
	/// progress comes back into this method through productQueryStateChanged.
	/// </summary>
	private void updateProductDisplay()
	{
		this.updateDoubleCoinsUI();
		this.m_freeCoins.init();
		this.m_coinTable.Reposition();
		SingletonMonoBehaviour<brasatia.managers.inApp.InAppManager>.Instance.setListener(this);
		if (global::UnityEngine.Application.internetReachability == global::UnityEngine.NetworkReachability.NotReachable)
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("common.networkError.message"), 2f, MenuInterfaceManager.PopupButton.NONE);
		}
		else if (SingletonMonoBehaviour<brasatia.managers.inApp.InAppManager>.Instance.getProductQueryState() == brasatia.managers.inApp.InAppManager.ProductQueryState.FAILED)
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.coins.loadingProducts.fail"), 2f, MenuInterfaceManager.PopupButton.NONE);
		}
		else
		{
			this.productListReceived();
		}
	}

	private void onButtonRetryClicked()
	{
		this.onTabCoinsClicked();
	}

	private void onDoubleCoinsButtonClicked()
	{
		brasatia.managers.inApp.InAppManager instance = SingletonMonoBehaviour<brasatia.managers.inApp.InAppManager>.Instance;
		// A false result means the purchase could not be started, so the unauthorized message is
		// shown with an OK button.
		if (instance.tryPurchase(brasatia.managers.inApp.InAppManager.COIN_DOUBLER_PRODUCT))
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.coins.purchase.processing"), -1f);
		}
		else
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.coins.purchase.unauthorized"), MenuInterfaceManager.PopupButton.BUTTON_OK);
		}
	}

	private void updateDoubleCoinsUI()
	{
		// Once the wallet's doubler is enabled, the check sprite replaces the price and the
		// description switches to its done text. This method only turns the spinner and buy button
		// off; only productListReceived turns them on.
		bool aim = GameManager.localPlayer.wallet.DoubleCoinsEnabled;
		ObjectHelper.SetActive(this.m_spriteDoubleCoinsCheck.gameObject, aim);
		ObjectHelper.SetActive(this.m_labelDoubleCoinsPrice.gameObject, !aim);
		this.m_labelDoubleCoinsDescription.text = ((!aim) ? Localizer.Get("shop.coins.double_coins.description") : Localizer.Get("shop.coins.double_coins.done.description"));
		if (aim)
		{
			ObjectHelper.SetActive(this.m_spriteDoubleCoinsSpinner.gameObject, false);
			ObjectHelper.SetActive(this.m_doubleCoinsBuyButton.gameObject, false);
		}
	}

	public void purchaseFailed(string error)
	{
		string text = Localizer.Get("shop.coins.purchase.failed");
		MenuInterfaceManager.PopupButton buttons = MenuInterfaceManager.PopupButton.NONE;
		// Non-release builds append the raw store error and add an OK button, while release builds
		// show only the localized text with no button.
		if (BuildInfo.Current.versionType != BuildInfo.VersionType.RELEASE)
		{
			text = text + "\n" + error;
			buttons = MenuInterfaceManager.PopupButton.BUTTON_OK;
		}
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(text, buttons);
	}

	public void purchaseCancelled(string error)
	{
		MenuInterfaceManager.PopupButton buttons = MenuInterfaceManager.PopupButton.NONE;
		if (BuildInfo.Current.versionType != BuildInfo.VersionType.RELEASE)
		{
			buttons = MenuInterfaceManager.PopupButton.BUTTON_OK;
		}
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.coins.purchase.cancelled"), buttons);
	}

	/// <summary>
	/// Coin packs always get the success popup. For the doubler, an automatic restore updates the
	/// UI without a popup, an on-demand restore shows the restore-finished text, and any other
	/// purchase type shows the success text. The buy sound plays for both known product types; an
	/// unknown type throws before reaching it.
	/// </summary>
	public void purchaseSuccessful(brasatia.managers.inApp.ShopProduct product, brasatia.managers.inApp.PurchaseType purchaseType)
	{
		if (product is CoinPackProduct)
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.coins.purchase.successful"));
		}
		else if (product is DoubleCoinsProduct)
		{
			if (purchaseType != brasatia.managers.inApp.PurchaseType.AUTOMATIC_RESTORE)
			{
				string message = (purchaseType != brasatia.managers.inApp.PurchaseType.ON_DEMAND_RESTORE) ? "shop.coins.purchase.successful" : "shop.coins.restore.finished";
				SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get(message));
			}
			this.updateDoubleCoinsUI();
		}
		else
		{
			throw new Exception("Unknown product type : " + product);
		}
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiShopBuyButton, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
	}

	/// <summary>
	/// Binds every row to its pack again now that prices may be known. Then it shows the doubler
	/// price and buy button if store data exists, or an empty price and the spinner if not.
	/// updateDoubleCoinsUI runs last, so an already owned doubler overrides the spinner and button
	/// just set.
	/// </summary>
	private void productListReceived()
	{
		this.m_coinTable.Reposition();
		brasatia.managers.inApp.InAppManager instance = SingletonMonoBehaviour<brasatia.managers.inApp.InAppManager>.Instance;
		brasatia.utils.ImmutableList<CoinPackProduct> list = brasatia.managers.inApp.InAppManager.CoinPacks;
		for (int i = 0; i < this.m_coinRowArray.Length; i++)
		{
			this.m_coinRowArray[i].initRow(list[i], instance);
		}
		StoreProductInfo storeData = brasatia.managers.inApp.InAppManager.COIN_DOUBLER_PRODUCT.StoreData;
		bool flag = storeData != null;
		this.m_labelDoubleCoinsPrice.text = ((!flag) ? string.Empty : storeData.FormattedPrice);
		ObjectHelper.SetActive(this.m_spriteDoubleCoinsSpinner.gameObject, !flag);
		ObjectHelper.SetActive(this.m_doubleCoinsBuyButton.gameObject, flag);
		this.m_coinTable.Reposition();
		this.updateDoubleCoinsUI();
	}

	private int compareStoreKitProduct(StoreProductInfo s1, StoreProductInfo s2)
	{
		return s1.Price.CompareTo(s2.Price);
	}

	public void restoreTransactionsFailed(string error)
	{
		global::UnityEngine.Debug.LogError("restoreTransactionsFailed: " + error);
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.coins.restore.failed"));
	}

	public void restoreTransactionsFinished()
	{
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.coins.restore.finished"));
	}

	public void productQueryStateChanged()
	{
		this.updateProductDisplay();
	}

	public void onRestoreButtonClicked()
	{
		brasatia.managers.inApp.InAppManager instance = SingletonMonoBehaviour<brasatia.managers.inApp.InAppManager>.Instance;
		// Same two outcomes as the doubler purchase: a processing popup when the restore starts,
		// and an unauthorized popup with OK when it cannot start.
		if (instance.restorePurchasedProducts())
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.coins.purchase.processing"), -1f);
		}
		else
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.coins.purchase.unauthorized"), MenuInterfaceManager.PopupButton.BUTTON_OK);
		}
	}

	[SerializeField]
	private UITable m_coinTable;

	[SerializeField]
	private MShopCoinRow[] m_coinRowArray;

	[SerializeField]
	private MShopCoinsFreeCoins m_freeCoins;

	[SerializeField]
	private UISprite m_spriteDoubleCoinsCheck;

	[SerializeField]
	private UISprite m_spriteDoubleCoinsSpinner;

	[SerializeField]
	private UILabel m_labelDoubleCoinsPrice;

	[SerializeField]
	private UILabel m_labelDoubleCoinsDescription;

	[SerializeField]
	private UIImageButtonCustom m_doubleCoinsBuyButton;

	[SerializeField]
	private Transform m_restoreTitle;

	[SerializeField]
	private Transform m_restoreRow;
}
