/*
 * Lists the analytics event types that game code can dispatch. The Flurry sender has handlers for
 * the members up to CREATE_CHALLENGE_METHOD, and for the members after it the sender only logs a
 * warning.
 */
namespace brasatia.analytics
{
public enum ApplicationAnalyticsEvent : int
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
    CREATE_CHALLENGE_METHOD,

    ANSWER_DONJON_CHALLENGE,
    NUDGE_DONJON_CHALLENGE,
    CASH_SHIELD,
    COINS_GAINED,
    TOTAL_COINS,
    MINI_GAME_END,
    INVENTORY_BONUS_BOUGHT,
    INVENTORY_ITEM_BOUGHT_IN_GAME,
    QUEST_SKIPPED,
    LOGGED_ON_GAME_SERVER,
    IAP_BUY_STARTED,
    IAP_BUY_CONFIRMED,
    IAP_BUY_CANCELED,
    IAP_BUY_FAILED
}
}
