/*
 * Walks the player through buying a coin pack when they cannot afford an end-game item.
 * ShowBuyCoinsPrompt shows the pack's coin amount and store price in an ok/cancel dialog over a
 * black background. Ok registers this object as the in-app listener, starts the purchase, shows
 * the processing popup and starts a 60-second timeout. Success, failure, cancellation and timeout
 * each cancel the timeout and hide the popup, then call either the completion action or the cancel
 * action.
 */
using brasatia.analytics;
using brasatia.managers.inApp;

class PurchaseFlowListener : InAppManagerListener
{
	private const int PURCHASE_TIMEOUT_IN_SECONDS = 60;

	private readonly InAppManager _inAppManager;
	private readonly System.Action _completeItemPurchaseAction;
	private readonly System.Action _cancelledAction;
	private readonly UnityEngine.GameObject _processTransactionPopup;
	private readonly UnityEngine.MonoBehaviour _coroutineExecutor;

	private Delayer _delayer;

	public PurchaseFlowListener(InAppManager inAppManager, System.Action completeItemPurchaseAction, System.Action cancelledAction, UnityEngine.GameObject processTransactionPopup, UnityEngine.MonoBehaviour coroutineExecutor)
	{
		_inAppManager = inAppManager;
		_completeItemPurchaseAction = completeItemPurchaseAction;
		_cancelledAction = cancelledAction;
		_processTransactionPopup = processTransactionPopup;
		_coroutineExecutor = coroutineExecutor;
	}

    public void ShowBuyCoinsPrompt()
    {
        CoinPackProduct product = _inAppManager.getEndGameCoinPack();
        MenuInterfaceManager.Instance.showBlackBackground();
        // When the store has no data for the pack, its price shows as "?".
        DialogUtility.l(Localizer.Get("common.notEnoughCoins"), Localizer.Get("ingame.endgame.buy.buyCoins", product.CoinAmount, product.StoreData == null ? "?" : product.StoreData.FormattedPrice), Localizer.Get("ingame.endgame.buy.ok"), Localizer.Get("ingame.endgame.buy.cancel"),
            () => OnPopupSelectOkAction(product),
            OnPopupSelectCancelAction);
    }

	private void OnPopupSelectCancelAction()
	{
		MenuInterfaceManager.Instance.hideBlackBackground();
		_cancelledAction();
	}
	
	private void OnPopupSelectOkAction(CoinPackProduct product)
	{
		MenuInterfaceManager.Instance.hideBlackBackground();
		_processTransactionPopup.SetActive(true);
		// Registered as InAppManager's listener so the purchase result reaches the methods below;
		// GameEndConsumableController's EndGamePopupFinished removes the listener later.
		InAppManager.Instance.setListener(this);
		_inAppManager.tryPurchase(product);
		_delayer = Delayer.create(_coroutineExecutor.gameObject, OnTransactionTimeout, PURCHASE_TIMEOUT_IN_SECONDS);
	}
	
	/// <summary>
	/// A purchase still pending after PURCHASE_TIMEOUT_IN_SECONDS is handled as a failure with the
	/// generic error text.
	/// </summary>
	private void OnTransactionTimeout()
	{
		purchaseFailed(Localizer.Get("common.error"));
	}
	
	public void purchaseFailed(string error)
	{
		_delayer.cancel();
		_processTransactionPopup.SetActive(false);
		// An error whose text contains "cancel", in any letter case, counts as a user cancellation
		// and shows no popup. Other errors show their raw text only outside release builds.
		if (!error.ToLower().Contains("cancel"))
		{
			if (BuildInfo.Current.versionType == BuildInfo.VersionType.RELEASE)
			{
                MenuInterfaceManager.Instance.showPopup(Localizer.Get("common.error"));
			}
			else
			{
                MenuInterfaceManager.Instance.showPopup(error);
			}
		}
		_cancelledAction();
    }
	
	public void purchaseCancelled(string error)
	{
		_delayer.cancel();
		_processTransactionPopup.SetActive(false);
		_cancelledAction();
	}
	
	public void purchaseSuccessful(ShopProduct product, PurchaseType purchaseType)
	{
		_delayer.cancel();
		_processTransactionPopup.SetActive(false);
		// Runs the purchase step handed in by the controller, such as OnCanonBoughtWithCoins,
		// which adds, pays for and uses the item.
		_completeItemPurchaseAction();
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
