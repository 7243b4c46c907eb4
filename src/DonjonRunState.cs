/*
 * Runs one dungeon challenge as an in-game state. enter tells the game server the run started,
 * then uses the challenge's DonjonRun to pick the runner and decor and to build the objective for
 * its mission type, and starts the level with a countdown. If the objective listens to statistics
 * events, it is hooked to this state's own dispatcher for the length of the run. When LevelManager
 * reports the run ended, the objective is unhooked, its value becomes the challenge score and
 * ApplicationManager is told the dungeon run finished. exit then undoes the subscriptions and
 * clears the level.
 */
using brasatia.analytics;
using UnityEngine;

class DonjonRunState : InGameState
{
	private readonly DonjonChallenge _runChallenge;
	private brasatia.donjon.objectives.DonjonChallengeObjective _runObjective;
	/// <summary>
	/// Builds the objective for the run's mission type. Only if it is a statistics listener is it
	/// registered on this state's dispatcher, so it counts events during the run;
	/// ProcessEndOfRunObjective removes that same registration at run end.
	/// </summary>
	private brasatia.donjon.objectives.DonjonChallengeObjective CreateRunObjective(DonjonRun donjonRun)
	{
		brasatia.donjon.objectives.DonjonChallengeObjective runObjectiveInternal = CreateRunObjectiveInternal(donjonRun);
		if (runObjectiveInternal is brasatia.statistics.core.StatisticsEventListener)
		{
			_donjonRunObjectiveHookBehaviour.addStatisticsEventListener((brasatia.statistics.core.StatisticsEventListener)runObjectiveInternal);
			_donjonRunObjectiveHookBehaviour.addStatisticsEventListeners();
		}
		return runObjectiveInternal;
	}
	/// <summary>
	/// The three distance missions share a covered-distance objective and the three time missions
	/// share a resist-time objective. The shield, coin and kill missions each count one statistics
	/// event type. Any other mission type throws, so a new mission type needs a case here.
	/// </summary>
	private static brasatia.donjon.objectives.DonjonChallengeObjective CreateRunObjectiveInternal(DonjonRun donjonRun)
	{
		switch (donjonRun.missionType)
		{
		case DonjonRun.MissionType.RUN_DISTANCE:
		case DonjonRun.MissionType.RESIST_DRAGON_DISTANCE:
		case DonjonRun.MissionType.RESIST_WITCHES_DISTANCE:
			return new CoveredDistanceObjective();

		case DonjonRun.MissionType.RESIST_TIME:
		case DonjonRun.MissionType.RESIST_DRAGON_TIME:
		case DonjonRun.MissionType.RESIST_WITCHES_TIME:
			return new ResistTimeObjective();

		case DonjonRun.MissionType.CATCH_SHIELDS:
			return new StatisticEventObjective(brasatia.statistics.core.StatisticsEventType.SHIELD_COLLECTED);

		case DonjonRun.MissionType.COLLECT_COINS:
			return new StatisticEventObjective(brasatia.statistics.core.StatisticsEventType.COIN);

		case DonjonRun.MissionType.KILL_GUARDS:
			return new StatisticEventObjective(brasatia.statistics.core.StatisticsEventType.KILL_ENEMY);

		default:
			throw new System.Exception("Unknown donjon challenge objective");
		}
	}

	private RunContext _runContext;
	private RunTextureLoader _endGameContext = new RunTextureLoader();
	/// <summary>
	/// Each run state has its own dispatcher, on the hook of the scene it runs in.
	/// </summary>
	private StatisticsEventDispatcher _donjonRunObjectiveHookBehaviour = new StatisticsEventDispatcher(StatisticsEventHookBehaviour.Instance);

	public DonjonRunState(DonjonChallenge donjonChallenge)
	{
		_runChallenge = donjonChallenge;
	}

	/// <summary>
	/// StartDonjonChallengeRun creates the objective and run context before the run-ended handler
	/// is attached, so both exist by the time OnRunEnded can run.
	/// </summary>
	public void enter()
	{
		StartDonjonChallengeRun();
		_endGameContext.LoadLowMemoryTextures();
		AudioManager.Instance.FadeToMusic(SoundEventNames.MusicGameplay, AudioManager.AudioClipMode.LOOP, 0f, 0f);
		LevelManager.Instance.onRunEnded += OnRunEnded;
	}

	/// <summary>
	/// The server call comes first. After it, the DonjonRun looked up for the same challenge drives
	/// the runner choice, decor, objective, level width and speed.
	/// </summary>
	private void StartDonjonChallengeRun()
	{
		DonjonGameServerProxy.Instance.startRun(_runChallenge);

		DonjonRun donjonRun = DonjonManager.Instance.getDonjonRun(_runChallenge);

		// A runner value not listed here leaves the previously active runner in place.
		switch (donjonRun.runner)
		{
		case DonjonRun.Runner.KNIGHT:
			RunnerSingleton.Instance.ActiveRunner = RunnerSingleton.Instance.knightManager;
			break;
		case DonjonRun.Runner.WIZARD:
			RunnerSingleton.Instance.ActiveRunner = RunnerSingleton.Instance.wizardManager;
			break;
		case DonjonRun.Runner.ARCHER:
			RunnerSingleton.Instance.ActiveRunner = RunnerSingleton.Instance.archerManager;
			break;
		}

		// The decor factory must already be in the loaded scene, since the result is used without
		// a null check.
		DonjonDecorSectionFactory decorSectionFactory = (DonjonDecorSectionFactory)Object.FindObjectOfType(typeof(DonjonDecorSectionFactory));

		// The runner starts at the horizontal middle of the virtual screen, truncated to an int: a
		// virtual width of 1280 gives 640.
		int runnerInitialPosition = (int)(UIManager.VirtualScreenSize.x / 2f);
		decorSectionFactory.setup(donjonRun, _runChallenge.runInfo.decorID, runnerInitialPosition);
		LevelManager.Instance.decorSectionFactory = decorSectionFactory;

		// The objective is built before setupDonjonRun and startDonjonRun, so its statistics
		// listener is registered before the level produces events.
		_runObjective = CreateRunObjective(donjonRun);
		LevelManager.Instance.setupDonjonRun(runnerInitialPosition, donjonRun.missionType, donjonRun.width);
		RunnerSingleton.Instance.ActiveRunner.setConstantSpeedForRun(donjonRun.getSpeedForCurrentScreen());

		// Dungeon runs get a context allowing zero resurrections, where standard runs get three.
		// MGame.runContext points at it, and it starts counting shields, coins and kills.
		_runContext = new RunContext(0);
		MGame.runContext = _runContext;
		_runContext.RegisterStatistics();

		StartLevel();
	}

	private void StartLevel()
	{
		LevelManager.Instance.startDonjonRun();
		MenuInterfaceManager.Instance.menuCountDown.showCountDown(null, 1f);
	}

	private void OnRunEnded()
	{
		MissionManager.Instance.enabled = true;
		// The score is recorded before ApplicationManager hears the run finished, so whatever it
		// does next sees the updated challenge.
		ProcessEndOfRunObjective();
		ApplicationManager.Instance.onDungeonRunFinished(_runChallenge);
	}

	private void ProcessEndOfRunObjective()
	{
		// Only listener objectives were registered, so only they are removed. The value is read
		// after unhooking, so later events no longer change it.
		if (_runObjective is brasatia.statistics.core.StatisticsEventListener)
		{
			_donjonRunObjectiveHookBehaviour.removeStatisticsEventListener((brasatia.statistics.core.StatisticsEventListener)_runObjective);
			_donjonRunObjectiveHookBehaviour.removeStatisticsEventListeners();
		}

		float finalValue = _runObjective.getValue();
		_runChallenge.updateScore(finalValue);
		Debug.Log("Run objective : " + _runObjective.getValue() + " " + DonjonManager.Instance.getDonjonRun(_runChallenge).missionType);
	}

	/// <summary>
	/// Detaches from LevelManager before clearing it and restores the saved character in place of
	/// the runner this run forced. It also stops the run context counting statistics.
	/// </summary>
	public void exit()
	{
		_endGameContext.Release();
		LevelManager.Instance.onRunEnded -= OnRunEnded;
		LevelManager.Instance.clear();
		RunnerSingleton.Instance.selectSavedCharacter();
		_runContext.UnregisterStatistics();
	}
}
