/*
 * Ways a dungeon challenge can be created; RANDOM also serves as the value before any source is
 * recorded.
 */
namespace brasatia.analytics
{
public enum DonjonCreateChallengeSource : int
{
    RANDOM,
    PLAYER,
    FACEBOOK,
    PREVIOUS_CHALLENGE
}
}
