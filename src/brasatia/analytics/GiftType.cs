/*
 * Kinds of gift a player can receive, which gift events report by name.
 */
namespace brasatia.analytics
{
public enum GiftType : int
{
    COINS_150,
    COINS_300,
    HEAD_START,
    POTION_XP,
    RESURRECT,
    CANON_BLAST
}
}
