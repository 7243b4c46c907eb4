/*
 * Runs the shield wheel after a run that collected shields. enter swaps the game interface for the
 * wheel, shows the shield count as tokens and subscribes to the wheel's prize, display-done and
 * cash-out events; exit reverses all of this. Each spin costs one shield, or all of them on a
 * malus. Once the prize has been shown it is paid out; the wheel then restarts while shields
 * remain, otherwise the run result goes to ApplicationManager. Canon and resurrect prizes instead
 * switch back to a standard run with the same context.
 */
using brasatia.analytics;
using brasatia.statistics.core;

class MiniGameState : InGameState
{
	private readonly RunContext _runContext;
    private MGameOverMiniGame _mGameOverMiniGame;
	private WheelGainId _pendingAction;

	public MiniGameState(RunContext runContext)
	{
		_runContext = runContext;
	}

	public void enter()
    {
        MenuInterfaceManager.Instance.menuInterfaceGame.hideInterface();
        _mGameOverMiniGame = MenuInterfaceManager.Instance.menuInterfaceGameOverMiniGame;
        _mGameOverMiniGame.showInterface();
        _mGameOverMiniGame.setTokenCount(_runContext.ShieldsCollected);
		_mGameOverMiniGame.restartWheel();
		_mGameOverMiniGame.onPrizeWon += OnPrizeWon;
		_mGameOverMiniGame.onPrizeDisplayDone += OnPrizeDisplayDone;
		_mGameOverMiniGame.onCashTokens += OnCashTokensButtonClicked;
    }

	/// <summary>
	/// Cashes every remaining shield at 50 coins each, so 3 shields give 150 coins. It reports the
	/// cash-out to statistics and analytics, then empties the shields.
	/// </summary>
	private void OnCashTokensButtonClicked()
	{
        int tokenLeft = _runContext.ShieldsCollected;
		GameManager.localPlayer.wallet.AddCoins(tokenLeft * 50);
		StatisticsEventHookBehaviour.Instance.dispatchEvent(StatisticsEventType.CASH_SHIELD, tokenLeft);
		ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.CASH_SHIELD, tokenLeft);
		ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.COINS_GAINED, new CoinsGainedData(CoinsGainedSource.WHEEL, tokenLeft * 50));
		_runContext.ResetShields();
    }

    public void OnPrizeWon(WheelGainId item)
    {
        // A malus wipes all remaining shields and any other prize spends one. The prize is kept in
        // _pendingAction so it is applied only after the wheel has shown it.
        if (item == WheelGainId.MALUS)
        {
            _runContext.ResetShields();
        }
        else
        {
            _runContext.ConsumeShield();
        }
        _mGameOverMiniGame.setTokenCount(_runContext.ShieldsCollected);
		_pendingAction = item;
    }

	public void OnPrizeDisplayDone()
	{
		// The pending prize is cleared before use, so a second display-done event without a new
		// spin applies nothing, since NONE matches no case below.
		WheelGainId action = _pendingAction;
		_pendingAction = WheelGainId.NONE;
		
		ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.MINI_GAME_END, (object)action);
		
		switch(action)
		{
		// Canon and resurrect return at once: continueGame replaces this state, whose exit hides
		// the wheel, and the run goes on with this context.
		case WheelGainId.CANONBLAST:
			InGameManager.Instance.continueGame(StandardRunState.EnteringState.CANON, _runContext);
			return;
		case WheelGainId.RESURRECT:
			InGameManager.Instance.continueGame(StandardRunState.EnteringState.RESURRECT, _runContext);
			return;
		case WheelGainId.HEADSTART:
			RunnerSingleton.Instance.HeadStartItem.Add(1);
			break;
		case WheelGainId.COINS_100:
			GameManager.localPlayer.wallet.AddCoins(100);
			ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.COINS_GAINED, new CoinsGainedData(CoinsGainedSource.WHEEL, 100));
			break;
		case WheelGainId.COINS_1000:
			GameManager.localPlayer.wallet.AddCoins(1000);
			ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.COINS_GAINED, new CoinsGainedData(CoinsGainedSource.WHEEL, 1000));
			break;
		case WheelGainId.COINS_500:
			GameManager.localPlayer.wallet.AddCoins(500);
			ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.COINS_GAINED, new CoinsGainedData(CoinsGainedSource.WHEEL, 500));
			break;
		case WheelGainId.MALUS:
		case WheelGainId.NOTHING:
			StatisticsEventHookBehaviour.Instance.dispatchEvent(StatisticsEventType.LOTTERY_LOST, 1);
			break;
		}	
		
		// With 2 shields, a COINS_100 prize leaves 1 and the wheel restarts; a malus leaves 0 and
		// the game finishes.
		if (_runContext.ShieldsCollected > 0)
		{
			_mGameOverMiniGame.restartWheel();
		}
		else
		{
			SingletonMonoBehaviour<ApplicationManager>.Instance.onGameFinished(_runContext.BuildResult());
		}
	}

	public void exit()
    {
		MenuInterfaceManager.Instance.menuInterfaceGame.showInterface();
        _mGameOverMiniGame.hideInterface();
        
		_mGameOverMiniGame.onPrizeWon -= OnPrizeWon;
		_mGameOverMiniGame.onPrizeDisplayDone -= OnPrizeDisplayDone;
		_mGameOverMiniGame.onCashTokens -= OnCashTokensButtonClicked;
	}
}
