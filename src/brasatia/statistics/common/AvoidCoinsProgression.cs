using System.Collections.Generic;
using brasatia.statistics.core;

namespace brasatia.statistics.common
{
	/// <summary>
	/// Distance covered since the last coin collected: a COIN event starts the count again.
	/// </summary>
	public class AvoidCoinsProgression : EventSumProgression
	{
		public AvoidCoinsProgression(int distance) : base(distance, null, StatisticsEventType.DISTANCE)
		{
		}

		public override void onStatisticsEvent(StatisticsEventType type, object parameter, int amount)
		{
			if (type == StatisticsEventType.COIN)
			{
				_sum = 0;
				return;
			}
			base.onStatisticsEvent(type, parameter, amount);
		}

		public override IEnumerator<StatisticsEventType> getEventTypesToListen()
		{
			yield return StatisticsEventType.COIN;
			yield return StatisticsEventType.DISTANCE;
		}
	}
}
