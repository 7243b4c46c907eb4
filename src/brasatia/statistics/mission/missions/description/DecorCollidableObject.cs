/*
 * Decor objects that can be collided with, such as shields and crowns.
 */
namespace brasatia.statistics.mission.missions.description
{
	public enum DecorCollidableObject
	{
		SHIELD,
		CROWN,
		CAGE,
		CANDLESTICK,
		PRINCESS
	}
}
