/*
 * Queries about hero availability and purchase, and whether there are several characters.
 */
using brasatia.model;

namespace brasatia.statistics.mission
{
	public interface GlobalGameInfoProvider
	{
		bool hasSeveralCharacters();

		bool isHeroAvailable(HeroType hero);

		bool canBuyHero(HeroType hero);
	}
}
