using System;
using brasatia.model;
using brasatia.statistics.mission.common;

namespace brasatia.statistics.mission.missions.description.predicate
{
	/// <summary>
	/// Whether a quest's bundle may be offered: generic quests always; a hero purchase quest while
	/// the hero can be bought and is not owned yet; a hero's quests once that hero is owned and the
	/// player has a choice of heroes; achievements never.
	/// </summary>
	public static class MissionBundlePredicate
	{
		public static bool isOffered(MissionDescription mission, GlobalGameInfoProvider gameInfoProvider)
		{
			switch (mission.Bundle)
			{
				case MissionBundle.GENERICS:
					return true;
				case MissionBundle.BUY:
					HeroType heroToBuy = (HeroType) Enum.Parse(typeof(HeroType), mission.HeroTarget.ToString());
					return gameInfoProvider.canBuyHero(heroToBuy) && !gameInfoProvider.isHeroAvailable(heroToBuy);
				case MissionBundle.KNIGHT:
				case MissionBundle.WIZARD:
				case MissionBundle.ARCHER:
					HeroType hero = (HeroType) Enum.Parse(typeof(HeroType), mission.Bundle.ToString());
					return gameInfoProvider.isHeroAvailable(hero) && gameInfoProvider.hasSeveralCharacters();
				default:
					return false;
			}
		}
	}
}
