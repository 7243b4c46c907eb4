using brasatia.statistics.core;

namespace brasatia.statistics.common
{
	/// <summary>
	/// Counts events whose parameter is the expected one, in a row: an event with another parameter
	/// starts the count again (e.g. deaths by the same enemy one after another).
	/// </summary>
	public class InARowProgression : EventSumProgression
	{
		private readonly object _expectedParameter;

		public InARowProgression(int target, StatisticsEventType eventType, object expectedParameter) : base(target, null, eventType)
		{
			_expectedParameter = expectedParameter;
		}

		public override void onStatisticsEvent(StatisticsEventType type, object parameter, int amount)
		{
			if (_expectedParameter.Equals(parameter))
			{
				add(amount);
			}
			else
			{
				_sum = 0;
			}
		}
	}
}
