using System.Collections.Generic;
using brasatia.donjon.objectives;
using brasatia.statistics.core;

/// <summary>
/// Counts the amounts of one statistics event (coins, guards killed, shields) during a dungeon run.
/// </summary>
public class StatisticEventObjective : DonjonChallengeObjective, StatisticsEventListener
{
	private readonly StatisticsEventType _eventType;

	private int _count;

	public StatisticEventObjective(StatisticsEventType eventType)
	{
		_eventType = eventType;
	}

	public float getValue()
	{
		return _count;
	}

	public void onStatisticsEvent(StatisticsEventType type, object parameter, int amount)
	{
		_count += amount;
	}

	public IEnumerator<StatisticsEventType> getEventTypesToListen()
	{
		yield return _eventType;
	}
}
