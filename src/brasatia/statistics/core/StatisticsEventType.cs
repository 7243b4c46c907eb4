/*
 * Kinds of statistics event, delivered to listeners with an object parameter and an int amount.
 * Values are numbered by position, so inserting or reordering entries shifts the numbers of every
 * later entry.
 */
namespace brasatia.statistics.core
{
	public enum StatisticsEventType
	{
		DISTANCE,
		COIN,
		GAME_STARTED,
		HERO_PLAYED,
		QUEST,
		KILL_ENEMY,
		SHIELD_COLLECTED,
		DRAGON_ARRIVING,
		DRAGON_FINISHED,
		ITEM_GIFTED,
		GAME_ENDED,
		PLAY_LOTTERY,
		CASH_SHIELD,
		DECOR_COLLISION,
		NEAR_MISS_ENTER,
		NEAR_MISS_EXIT,
		KNIGHT_DASH,
		WIZARD_DELTA_DISTANCE_FLOWN,
		ARCHER_DELTA_DISTANCE_GLIDED,
		HERO_CHANGED,
		ITEM_BOUGHT,
		ITEM_USED,
		HERO_DYING,
		HERO_DEAD,
		STAGE_ENTERED,
		RANKING_FIRST,
		COSTUME_BOUGHT,
		LEVEL_UP,
		COINS_SPENT,
		RESET_QUESTS,
		LOTTERY_LOST,
		DONJON_CHALLENGE_COMPLETE
	}
}
