/*
 * Wraps another goal and feeds it only the events of runs played with one hero. HERO_PLAYED sets a
 * flag kept here, and any other event reaches the inner goal only while the flag is on. The inner
 * goal's first success is raised as this goal's own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using brasatia.model;
using brasatia.statistics.core;
using brasatia.statistics.mission.missions.progression;

namespace brasatia.statistics.common
{
	/// <summary>
	/// Hero-specific goal: forwards the inner goal's events only in runs played with the hero (as the
	/// last HERO_PLAYED told); reset, progress and save are the inner goal's.
	/// </summary>
	public class HeroFilterProgression : MissionProgression
	{
		private readonly HeroType _hero;
		private readonly MissionProgression _delegateProgression;

		/// <summary>
		/// False until a HERO_PLAYED arrives, and it is not saved, so after construction or a load
		/// every event is dropped until the next HERO_PLAYED.
		/// </summary>
		private bool _heroPlayed;

		public event Action onMissionSuccess;

		public HeroFilterProgression(HeroType hero, MissionProgression delegateProgression)
		{
			_hero = hero;
			_delegateProgression = delegateProgression;
			_delegateProgression.onMissionSuccess += handleDelegateSuccess;
		}

		private void handleDelegateSuccess()
		{
			_delegateProgression.onMissionSuccess -= handleDelegateSuccess;
			onMissionSuccess();
		}

		public void onStatisticsEvent(StatisticsEventType type, object parameter, int amount)
		{
			if (type == StatisticsEventType.HERO_PLAYED)
			{
				// Equals on the boxed enum compares both type and value, so another hero or a
				// boxed -1 turns the flag off. HERO_PLAYED itself never reaches the inner goal.
				_heroPlayed = _hero.Equals(parameter);
			}
			else if (_heroPlayed)
			{
				_delegateProgression.onStatisticsEvent(type, parameter, amount);
			}
		}

		public IEnumerator<StatisticsEventType> getEventTypesToListen()
		{
			yield return StatisticsEventType.HERO_PLAYED;
			IEnumerator<StatisticsEventType> eventTypes = _delegateProgression.getEventTypesToListen();
			while (eventTypes.MoveNext())
			{
				yield return eventTypes.Current;
			}
		}

		public void reset()
		{
			_delegateProgression.reset();
		}

		public bool hasProgression()
		{
			return _delegateProgression.hasProgression();
		}

		public float getProgression()
		{
			return _delegateProgression.getProgression();
		}

		public void save(BinaryWriter writer)
		{
			_delegateProgression.save(writer);
		}

		public void load(BinaryReader reader)
		{
			_delegateProgression.load(reader);
		}
	}
}
