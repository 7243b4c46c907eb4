namespace brasatia.analytics
{
/// <summary>
/// Where the coins of a COINS_GAINED event come from.
/// </summary>
public enum CoinsGainedSource : int
{
    END_GAME,
    WHEEL,
    FB_CONNECT,
    PURCHASE,
    TWITTER,
    FAN_PAGE,
    FLURRY_VIDEO,
    BACK_OFFICE,
    MISSION,
    MISSION_COOP,
    MISTERY_GIFT,
    TOURNAMENT
}
}
