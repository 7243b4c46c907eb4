/*
 * Drives the end-of-run offer of a canon blast or a resurrection after the runner dies. On
 * entering the Dead runner state it disables pause, shows the two buttons if the runner may use
 * end consumables, and starts a four-second timer. When that timer fires, the buttons are disabled
 * and pause is allowed again. Using an owned item, or buying one with coins or through an in-app
 * coin pack, cancels or pauses the timer and starts a coroutine that waits for the matching runner
 * state before starting the effect. IsEndConsumableDone tells the run state when the game over may
 * proceed.
 */
using brasatia.analytics;
using brasatia.managers.inApp;
using brasatia.runner.states;
using brasatia.ui.game;
using System.Collections;
using UnityEngine;

public class GameEndConsumableController : GameEndButtonsListener
{
	private const float BUY_POPUP_TIME_IN_SECONDS = 4f;

	private MonoBehaviour _coroutineExecutor;
	private MGameEndConsumablePanel _consumablePanel;
	private readonly MPauseButtonController _pauseButtonController;
	private readonly RunContext _runContext;

	private bool _buyPopupSkipped;
	/// <summary>
	/// Timer for the current end screen. It is replaced each time ShowEndScreen runs, and the use,
	/// buy and cancel paths act on this latest one.
	/// </summary>
	private Delayer _delayer;

	private ConsumableButtonDisplayInfoProvider _endGameCanon;
	private ConsumableButtonDisplayInfoProvider _endGameResurrection;

	public GameEndConsumableController(MonoBehaviour coroutineExecutor, MGameEndConsumablePanel consumablePanel, MPauseButtonController pauseButtonController, RunContext runContext)
	{
		_coroutineExecutor = coroutineExecutor;
		_consumablePanel = consumablePanel;
		_pauseButtonController = pauseButtonController;
		_runContext = runContext;

		// Both providers share the run context's use counters, so the buttons reflect uses already
		// spent in this run. 1500 and 3500 are the same amounts checked with CanAfford and charged
		// with SpendCoins below.
		_endGameCanon = new PriceableConsumableInfoProvider(runContext.CanonUses, RunnerSingleton.Instance.DeathCanonItem, 1500);
		_endGameResurrection = new PriceableConsumableInfoProvider(runContext.ResurrectUses, RunnerSingleton.Instance.ResurrectionItem, 3500);
	}

	public void UnsubscribeStateEnter()
	{
		RunnerStateManager.onStateEnter -= OnGameStateChanged;
	}

	public void SubscribeStateEnter()
	{
		RunnerStateManager.onStateEnter += OnGameStateChanged;
	}

	private void OnGameStateChanged(RunnerState igamestate, object iparameter)
	{
		// Only death opens the end screen; other runner states are ignored.
		if (igamestate == RunnerStates.Dead)
		{
			_buyPopupSkipped = false;
			ShowEndScreen();
		}
	}

	private void onBuyPopupTimerDelay()
	{
		if (!_buyPopupSkipped)
		{
			EndGamePopupFinished();
		}
	}

	private void EndGamePopupFinished()
	{
		_pauseButtonController.allowPauseButton(true);
		_consumablePanel.disableDeadBonusButtons();
		InAppManager.Instance.removeListener();
	}

	public void ShowEndScreen()
	{
		_buyPopupSkipped = false;
		OnGameEnd();
		// onBuyPopupTimerDelay runs after BUY_POPUP_TIME_IN_SECONDS and closes the offer, unless a
		// choice cancelled or paused this timer first.
		_delayer = Delayer.create(_coroutineExecutor.gameObject, onBuyPopupTimerDelay, BUY_POPUP_TIME_IN_SECONDS);
	}

	private void OnGameEnd()
	{
		_pauseButtonController.allowPauseButton(false);
		// Pause is blocked even when no buttons are shown; the timer still runs and allows pause
		// again when it fires.
		if (RunnerSingleton.Instance.canUseEndConsummable())
		{
			_consumablePanel.showButtons(_endGameCanon, _endGameResurrection, this);
		}
	}

	/// <summary>
	/// The item is consumed inside StartCanon, not here. This method only starts that coroutine,
	/// stops the timer and closes the panel.
	/// </summary>
	public void onCanonUseRequested()
	{
		_coroutineExecutor.StartCoroutine(StartCanon());
		_delayer.cancel();
		EndGamePopupFinished();
	}

	public void onResurrectUseRequested()
	{
		_coroutineExecutor.StartCoroutine(StartResurrect());
		_delayer.cancel();
		EndGamePopupFinished();
	}

	/// <summary>
	/// If the wallet already holds enough coins, the item is bought and used at once. Otherwise a
	/// coin pack is offered, and the same purchase step runs only after that purchase succeeds.
	/// </summary>
	public void onBuyCanonRequested()
	{
		if (GameManager.localPlayer.wallet.CanAfford(1500))
		{
			OnCanonBoughtWithCoins();
		}
		else
		{
			OnBuyInAppCoinPack(OnCanonBoughtWithCoins);
		}
	}

	/// <summary>
	/// Adds one item, logs the in-game purchase with its price and charges the coins. It then goes
	/// through the normal use path, which consumes the item just added.
	/// </summary>
	private void OnCanonBoughtWithCoins()
	{
		RunnerSingleton.Instance.DeathCanonItem.Add(1);
		ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.INVENTORY_ITEM_BOUGHT_IN_GAME, new ConsumableInfo(RunnerSingleton.Instance.DeathCanonItem, 1500));
		GameManager.localPlayer.wallet.SpendCoins(1500);
		onCanonUseRequested();
	}

	public void onBuyResurrectRequested()
	{
		if (GameManager.localPlayer.wallet.CanAfford(3500))
		{
			OnResurrectBoughtWithCoins();
		}
		else
		{
			OnBuyInAppCoinPack(OnResurrectBoughtWithCoins);
		}
	}

	private void OnResurrectBoughtWithCoins()
	{
		RunnerSingleton.Instance.ResurrectionItem.Add(1);
		ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.INVENTORY_ITEM_BOUGHT_IN_GAME, new ConsumableInfo(RunnerSingleton.Instance.ResurrectionItem, 3500));
		GameManager.localPlayer.wallet.SpendCoins(3500);
		onResurrectUseRequested();
	}

	private void OnBuyInAppCoinPack(System.Action completeItemPurchaseAction)
	{
		var inAppManager = InAppManager.Instance;
		// Without a successful product query no coin pack can be offered, so the player only sees
		// a not-enough-coins popup and the timer keeps running.
		if (inAppManager.getProductQueryState() != InAppManager.ProductQueryState.SUCCESS)
		{
			MenuInterfaceManager.Instance.showPopup(Localizer.Get("common.notEnoughCoins"));
			return;
		}

		// The timer is paused rather than cancelled, so OnInAppCoinPackCancelled can resume the
		// remaining offer time.
		_delayer.onPause();
		EndGamePopupFinished();

		var inAppManagerListener = new PurchaseFlowListener(inAppManager, completeItemPurchaseAction, OnInAppCoinPackCancelled, _consumablePanel.m_processTransaction, _coroutineExecutor);
		inAppManagerListener.ShowBuyCoinsPrompt();
	}

	private void OnInAppCoinPackCancelled()
	{
		_delayer.onResume();
	}

	/// <summary>
	/// Spends one run use and one owned item, then asks the runner for a canon. It checks once per
	/// frame until the runner is in CanonBlast and has finished sliding, then starts the blast;
	/// OnCanonFinished runs when the blast ends.
	/// </summary>
	private IEnumerator StartCanon()
	{
		_runContext.ConsumeCanonUse();
		RunnerSingleton.Instance.DeathCanonItem.Consume();
		RunnerSingleton.Instance.ActiveRunner.canonRequested();

		while (RunnerStateManager.CurrentState != RunnerStates.CanonBlast || !RunnerSingleton.Instance.ActiveRunner.isSlidingFinished())
		{
			yield return null;
		}
		RunnerSingleton.Instance.ActiveRunner.startCanon(OnCanonFinished);
	}

	/// <summary>
	/// Like StartCanon, but it waits only for the Resurrection state and reopens nothing itself; a
	/// later death opens the end screen again.
	/// </summary>
	private IEnumerator StartResurrect()
	{
		_runContext.ConsumeResurrectUse();
		RunnerSingleton.Instance.ResurrectionItem.Consume();
		RunnerSingleton.Instance.ActiveRunner.resurrectionRequested();

		while (RunnerStateManager.CurrentState != RunnerStates.Resurrection)
		{
			yield return null;
		}
		RunnerSingleton.Instance.ActiveRunner.startResurrection();
	}

	/// <summary>
	/// After a canon blast the runner counts as dead again, so a fresh offer and timer start.
	/// </summary>
	private void OnCanonFinished()
	{
		_buyPopupSkipped = false;
		ShowEndScreen();
	}

	/// <summary>
	/// StandardRunState checks this once per frame and ends the run only after it turns true.
	/// </summary>
	public bool IsEndConsumableDone()
	{
		return _delayer.isDone() && !_buyPopupSkipped;
	}
}
