using System;
using brasatia.statistics.core;

namespace brasatia.statistics.common
{
	/// <summary>
	/// A goal that is a state of the game (a hero owned, costumes bought): checked at each listened
	/// event, it succeeds when the condition holds. Nothing of its own is saved.
	/// </summary>
	public class ConditionProgression : EventSumProgression
	{
		private readonly Func<bool> _condition;

		public ConditionProgression(Func<bool> condition, params StatisticsEventType[] eventTypes) : base(1, null, eventTypes)
		{
			_condition = condition;
		}

		public override void onStatisticsEvent(StatisticsEventType type, object parameter, int amount)
		{
			if (_condition())
			{
				succeed();
			}
		}

		public override bool hasProgression()
		{
			return false;
		}
	}
}
