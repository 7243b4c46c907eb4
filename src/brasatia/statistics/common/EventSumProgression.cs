using System;
using System.Collections.Generic;
using System.IO;
using brasatia.statistics.core;
using brasatia.statistics.mission.missions.progression;

namespace brasatia.statistics.common
{
	/// <summary>
	/// Sums the amounts of the listened event types, counting only events whose parameter passes the
	/// filter when one is given, and succeeds once the sum reaches the target. With no event type it
	/// never succeeds. The sum is what is saved.
	/// </summary>
	public class EventSumProgression : MissionProgression
	{
		protected readonly int _target;
		private readonly Func<object, bool> _filter;
		private readonly StatisticsEventType[] _eventTypes;

		protected int _sum;

		public event Action onMissionSuccess;

		public EventSumProgression(int target, Func<object, bool> filter, params StatisticsEventType[] eventTypes)
		{
			_target = target;
			_filter = filter;
			_eventTypes = eventTypes;
		}

		public virtual void onStatisticsEvent(StatisticsEventType type, object parameter, int amount)
		{
			if (_filter == null || _filter(parameter))
			{
				add(amount);
			}
		}

		protected void add(int amount)
		{
			_sum += amount;
			if (_sum >= _target)
			{
				succeed();
			}
		}

		protected void succeed()
		{
			onMissionSuccess();
		}

		public virtual IEnumerator<StatisticsEventType> getEventTypesToListen()
		{
			foreach (StatisticsEventType eventType in _eventTypes)
			{
				yield return eventType;
			}
		}

		public void reset()
		{
			_sum = 0;
		}

		public virtual bool hasProgression()
		{
			return true;
		}

		public float getProgression()
		{
			return hasProgression() ? _sum / (float) _target : 0f;
		}

		public void save(BinaryWriter writer)
		{
			writer.Write(_sum);
		}

		public void load(BinaryReader reader)
		{
			_sum = reader.ReadInt32();
		}
	}
}
