/*
 * Heroes listed as purchasable: knight and archer, but not wizard.
 */
namespace brasatia.statistics.mission.missions.description
{
	public enum HeroToBuy
	{
		KNIGHT,
		ARCHER
	}
}
