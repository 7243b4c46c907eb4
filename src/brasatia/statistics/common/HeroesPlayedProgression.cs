using System;
using brasatia.model;
using brasatia.statistics.core;

namespace brasatia.statistics.common
{
	/// <summary>
	/// Heroes played (HERO_PLAYED): every hero of the list at least once, or, in order, the list's
	/// heroes in consecutive runs (a wrong hero starts the sequence again). The saved sum is the set
	/// of heroes played as bits, or the length of the sequence so far.
	/// </summary>
	public class HeroesPlayedProgression : EventSumProgression
	{
		private readonly HeroType[] _heroes;
		private readonly bool _inOrder;

		public HeroesPlayedProgression(HeroType[] heroes, bool inOrder) : base(heroes.Length, null, StatisticsEventType.HERO_PLAYED)
		{
			_heroes = heroes;
			_inOrder = inOrder;
		}

		public override void onStatisticsEvent(StatisticsEventType type, object parameter, int amount)
		{
			HeroType hero = (HeroType) parameter;
			if (_inOrder)
			{
				_sum = hero == _heroes[_sum] ? _sum + 1 : (hero == _heroes[0] ? 1 : 0);
			}
			else
			{
				_sum |= 1 << Array.IndexOf(_heroes, hero);
			}
			if (_sum == (_inOrder ? _target : (1 << _target) - 1))
			{
				succeed();
			}
		}

		public override bool hasProgression()
		{
			return _inOrder;
		}
	}
}
