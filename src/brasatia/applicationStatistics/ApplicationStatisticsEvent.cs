namespace brasatia.applicationStatistics
{
/// <summary>
/// Listeners key on these values; FlurryEventsSender needs a mapping for each one or the event is
/// only logged as unhandled.
/// </summary>
public enum ApplicationStatisticsEvent : int
{
	LOGGED_ON_FACEBOOK,
    RUN_OVER,
    LEVEL_UP,
    COINS_SPENT,
    PAGE_VISITED,
    HERO_BOUGHT,
    INVENTORY_ITEM_BOUGHT,
    VANITY_BOUGHT,
    QUEST_COMPLETE,

    GIFT_SENT,
    GIFT_RECEIVED,
    SEND_DONJON_CHALLENGE,

    APPLICATION_RATING,

    CREATE_CHALLENGE,
    CREATE_CHALLENGE_METHOD
}
}
