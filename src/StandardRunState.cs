/*
 * Runs a normal level as an in-game state, entered either at level start or to continue after the
 * mini game with a canon or a resurrection. enter starts the run accordingly. For every entry it
 * then plays gameplay music, shows notifications, publishes the run context to MGame, listens for
 * XP potions and statistics, and lets the end-game controller watch for death. When LevelManager
 * reports the run ended, a coroutine waits for the end-game offer to finish. It then opens the
 * mini game if shields were collected, or else reports the result to ApplicationManager. exit
 * removes every subscription made in enter.
 */
using brasatia.analytics;
using System;
using System.Collections;
using UnityEngine;

internal class StandardRunState : InGameState
{
	public enum EnteringState
	{
		LEVEL_START,
		RESURRECT,
		CANON
	}

	private GameEndConsumableController _endGameButtonsListener;
	EnteringState enteringState;

	readonly MonoBehaviour coroutineExecutor;
	
	private RunContext RunContext;
	private RunTextureLoader _endGameContext = new RunTextureLoader();
	private readonly bool _startInsideCastle;

	/// <summary>
	/// The end-game controller is built with this same context, so its buttons and use counts
	/// belong to this run. A state made by continueGame gets a new controller over the carried-over
	/// context.
	/// </summary>
	public StandardRunState(EnteringState state, MonoBehaviour coroutineExecutor, RunContext context, bool startInsideCastle)
	{
		enteringState = state;
		this.coroutineExecutor = coroutineExecutor;
		RunContext = context;
		_startInsideCastle = startInsideCastle;

		MGame mGame = MenuInterfaceManager.Instance.menuInterfaceGame;
		_endGameButtonsListener = new GameEndConsumableController(coroutineExecutor, mGame.m_gameEndConsumablePanel, mGame.pauseController, context);
	}

	public void enter()
	{
		switch (enteringState)
		{
		case EnteringState.LEVEL_START:
			StartRun();
			_endGameContext.LoadLowMemoryTextures();
			break;
		// Continuing after a wheel prize: the runner state and effect are started directly,
		// without the waiting coroutines GameEndConsumableController uses.
		case EnteringState.RESURRECT:
			RunnerStateManager.SetState(RunnerStates.Resurrection);
			RunnerSingleton.Instance.ActiveRunner.startResurrection();
			break;
		case EnteringState.CANON:
			RunnerSingleton.Instance.ActiveRunner.canonRequested();
			// When this canon ends, ShowEndScreen reopens the end-game offer, as OnCanonFinished
			// does for a canon used at death.
			RunnerSingleton.Instance.ActiveRunner.startCanon(_endGameButtonsListener.ShowEndScreen);
			break;
		}

		FadeToRunMusic();
		MenuInterfaceManager.Instance.showNotifications(true);
		LevelManager.Instance.onRunEnded += OnRunEnded;
		MGame mGame = MenuInterfaceManager.Instance.menuInterfaceGame;
		MGame.runContext = RunContext;
		mGame.m_gameStartConsumablePanel.onXpPotionUsed += OnXpPotionUsed;
		RunContext.RegisterStatistics();
		_endGameButtonsListener.SubscribeStateEnter();
		BoostManager.Instance.reset();
	}

	public void FadeToRunMusic()
	{
		AudioManager.Instance.FadeToMusic(SoundEventNames.MusicGameplay, AudioManager.AudioClipMode.LOOP, 0.7f, 1f);
	}

	private void OnXpPotionUsed()
	{
		RunContext.MarkXpPotionUsed();
	}

	private Coroutine _showEndGame;

	/// <summary>
	/// An end item used after the game over was scheduled continues the run with this wait still
	/// running: the next death's wait replaces it, so the run ends once.
	/// </summary>
	private void OnRunEnded()
	{
		if (_showEndGame != null)
			coroutineExecutor.StopCoroutine(_showEndGame);
		_showEndGame = coroutineExecutor.StartCoroutine(ShowEndGame());
	}

	private IEnumerator ShowEndGame()
	{
		// Checks once per frame; the run ends only after the end-game timer has finished.
		while (!_endGameButtonsListener.IsEndConsumableDone())
			yield return null;
		// Any shield left leads to the wheel, so even 1 shield opens it; with none, the game
		// finishes at once with the built result.
		if (RunContext.ShieldsCollected > 0)
			InGameManager.Instance.showMiniGame(RunContext);
		else
			SingletonMonoBehaviour<ApplicationManager>.Instance.onGameFinished(RunContext.BuildResult());
	}

	private void StartRun()
	{
		AudioManager.Instance.Play(SoundEventNames.UiGameStart, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
		// Standard runs use the standard decor factory found in the scene, replacing one a dungeon
		// run may have set.
		LevelManager.Instance.decorSectionFactory = (DecorSectionFactory)UnityEngine.Object.FindObjectOfType(typeof(StandardRunDecorSectionFactory));
		// restartRun passes true to skip the intro. continueGame passes false but never reaches
		// StartRun, which only LEVEL_START runs.
		if (_startInsideCastle)
		{
			LevelManager.Instance.startRunWithOutIntro();
		}
		else
		{
			LevelManager.Instance.startRunWithIntro();
		}
	}

	public void exit()
	{
		LevelManager.Instance.onRunEnded -= OnRunEnded;
		MGame mGame = MenuInterfaceManager.Instance.menuInterfaceGame;
		mGame.m_gameStartConsumablePanel.onXpPotionUsed -= OnXpPotionUsed;
		_endGameContext.Release();
		_endGameButtonsListener.UnsubscribeStateEnter();
		RunContext.UnregisterStatistics();
		MenuInterfaceManager.Instance.showNotifications(false);
	}
}
