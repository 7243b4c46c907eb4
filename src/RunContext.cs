/// <summary>
/// Keeps one run's tallies: shields, coins and kills counted from statistics events while
/// registered, whether an XP potion was used, and how many canon and resurrect uses remain. The run
/// states register it on entry and unregister it on exit, the mini game spends its shields, and
/// BuildResult turns it into the run result.
/// </summary>
public class RunContext
{
	private bool _isXpPotionUsed;
	private int _shieldsCollected;
    private int _coinsCollected;
	private int _killCount;
	private ConsumableUses _canonUses;
	private ConsumableUses _resurectUses;

	/// <summary>
	/// Allows one canon use per run and the given number of resurrections. InGameManager passes 3
	/// for standard runs and dungeon runs pass 0.
	/// </summary>
	public RunContext(int remainingAllowedResurrect)
	{
		_canonUses = new ConsumableUses(1);
		_resurectUses = new ConsumableUses(remainingAllowedResurrect);
	}

	public bool IsXpPotionUsed
	{
		get
		{
			return _isXpPotionUsed;
		}
		private set
		{
			_isXpPotionUsed = value;
		}
	}

	public int ShieldsCollected
	{
		get
		{
			return _shieldsCollected;
		}
		private set
		{
			_shieldsCollected = value;
		}
	}

	public int CoinsCollected
	{
		get
		{
			return _coinsCollected;
		}
		private set
		{
			_coinsCollected = value;
		}
	}

	public int KillCount
	{
		get
		{
			return _killCount;
		}
		private set
		{
			_killCount = value;
		}
	}

	public ConsumableUses CanonUses
	{
		get
		{
			return _canonUses;
		}
		private set
		{
			_canonUses = value;
		}
	}

	public ConsumableUses ResurrectUses
	{
		get
		{
			return _resurectUses;
		}
		private set
		{
			_resurectUses = value;
		}
	}

	public void MarkXpPotionUsed()
	{
		IsXpPotionUsed = true;
	}

	public RunResult BuildResult()
	{
		// The distance is read from CoveredDistanceComputer's static value at call time, not
		// stored in this context.
		return new RunResult(IsXpPotionUsed, CoinsCollected, KillCount, CoveredDistanceComputer.Distance);
	}

	public void RegisterStatistics()
	{
		StatisticsEventHookBehaviour.Instance.onStatisticsEvent += OnStatisticsEvent;
	}

	public void UnregisterStatistics()
	{
		StatisticsEventHookBehaviour.Instance.onStatisticsEvent -= OnStatisticsEvent;
	}

	/// <summary>
	/// A shield event always adds one, whatever its amount, while coin and kill events add their
	/// amount. Other event types are ignored.
	/// </summary>
	private void OnStatisticsEvent(brasatia.statistics.core.StatisticsEventType type, object parameter, int amount)
	{
		if (type == brasatia.statistics.core.StatisticsEventType.SHIELD_COLLECTED)
		{
			ShieldsCollected += 1;
		}
		else if (type == brasatia.statistics.core.StatisticsEventType.COIN)
		{
			CoinsCollected += amount;
		}
		else if (type == brasatia.statistics.core.StatisticsEventType.KILL_ENEMY)
		{
			KillCount += amount;
		}
	}

	public void ResetShields()
	{
		ShieldsCollected = 0;
	}
	
	public void ConsumeShield()
	{
		ShieldsCollected -= 1;
	}

	public void ConsumeCanonUse()
	{
		CanonUses.ConsumeUse();
	}

	public void ConsumeResurrectUse()
	{
		ResurrectUses.ConsumeUse();
	}
}
