/*
 * Groupings of missions: generic, buy, achievement and one for each hero.
 */
namespace brasatia.statistics.mission.common
{
	public enum MissionBundle
	{
		GENERICS,
		BUY,
		KNIGHT,
		WIZARD,
		ARCHER,
		ACHIEVEMENT
	}
}
