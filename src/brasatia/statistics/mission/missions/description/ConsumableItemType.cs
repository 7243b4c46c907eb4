/*
 * Consumable item kinds: head start, death canon, resurrection and XP potion.
 */
namespace brasatia.statistics.mission.missions.description
{
	public enum ConsumableItemType
	{
		HEAD_START,
		DEATH_CANON,
		RESURRECTION,
		POTION_XP
	}
}
