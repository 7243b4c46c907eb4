/// <summary>
/// Application state entered when a run ends. It restarts gameplay music, reports the run and a
/// game-ended statistic, and moves the runner state through Finish and then RunFinished. It then
/// credits the run's earned coins to the local wallet, doubled when double coins are enabled (150
/// earned becomes 300), and reports that credited amount as end-game coins gained. Finally it
/// clears the level after one second, shows the game-over menu with the result and clears pending
/// mission notifications. Exit does nothing.
/// </summary>
public class GameOverState : ApplicationState
{
	private readonly RunResult mResult;

	public GameOverState(RunResult result)
	{
		mResult = result;
	}

	public void enter()
	{
		MPause.RestartGamePlayMusic(0.3f);
		SingletonMonoBehaviour<brasatia.analytics.ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(brasatia.analytics.ApplicationAnalyticsEvent.RUN_OVER, mResult);
		SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(brasatia.statistics.core.StatisticsEventType.GAME_ENDED, 1);
		RunnerStateManager.SetState(RunnerStates.Finish);
		RunnerStateManager.SetState(RunnerStates.RunFinished);
		int num = mResult.coinEarned;
		if (GameManager.localPlayer.wallet.DoubleCoinsEnabled)
		{
			num *= 2;
		}
		GameManager.localPlayer.wallet.AddCoins(num);
		brasatia.analytics.ApplicationAnalyticsEventDispatcher instance = SingletonMonoBehaviour<brasatia.analytics.ApplicationAnalyticsEventDispatcher>.Instance;
		brasatia.analytics.CoinsGainedSource iSource = brasatia.analytics.CoinsGainedSource.END_GAME;
		int iAmount = num;
		instance.dispatchEvent(brasatia.analytics.ApplicationAnalyticsEvent.COINS_GAINED, new CoinsGainedData(iSource, iAmount));
		SingletonMonoBehaviour<LevelManager>.Instance.clearWithDelay(1f);
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.setRunResult(mResult);
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showMenu(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver, false);
		SingletonMonoBehaviour<InGameNotificationManager>.Instance.clearPendingMissionMotifications();
	}

	public void exit()
	{
	}

	public ApplicationStateId getId()
	{
		return ApplicationStateId.GAME_OVER;
	}
}
