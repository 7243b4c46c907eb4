/*
 * Stage names: corridor, courtyard, jail, treasure room, living room and walkway.
 */
namespace brasatia.statistics.core
{
	public enum Stage
	{
		CORRIDOR,
		COURTYARD,
		JAIL,
		TREASURE_ROOM,
		LIVING_ROOM,
		WALKWAY
	}
}
