/*
 * Enemy object kinds, from spike balls and axes to witches and fireballs.
 */
namespace brasatia.statistics.mission.missions.description
{
	public enum EnemyObject
	{
		SPIKE_BALL,
		AXE,
		TRUNK,
		SPIKE_WHEEL,
		WITCH,
		FIREBALL,
		SPIKE_CARPET
	}
}
