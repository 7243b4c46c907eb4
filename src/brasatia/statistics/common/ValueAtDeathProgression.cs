using System.Collections.Generic;
using brasatia.statistics.core;

namespace brasatia.statistics.common
{
	/// <summary>
	/// Sums one event type over the run and succeeds when the hero dies with the sum between min and
	/// max (equal bounds ask for an exact value). Reaching a bound earlier counts for nothing.
	/// </summary>
	public class ValueAtDeathProgression : EventSumProgression
	{
		private readonly int _max;

		public ValueAtDeathProgression(StatisticsEventType eventType, int min, int max) : base(min, null, eventType)
		{
			_max = max;
		}

		public override void onStatisticsEvent(StatisticsEventType type, object parameter, int amount)
		{
			if (type != StatisticsEventType.HERO_DEAD)
			{
				_sum += amount;
			}
			else if (_sum >= _target && _sum <= _max)
			{
				succeed();
			}
		}

		public override IEnumerator<StatisticsEventType> getEventTypesToListen()
		{
			yield return StatisticsEventType.HERO_DEAD;
			IEnumerator<StatisticsEventType> eventTypes = base.getEventTypesToListen();
			while (eventTypes.MoveNext())
			{
				yield return eventTypes.Current;
			}
		}

		public override bool hasProgression()
		{
			return false;
		}
	}
}
