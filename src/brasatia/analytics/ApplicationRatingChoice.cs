/*
 * Player answers to the rating popup, which the Flurry sender reports as text.
 */
namespace brasatia.analytics
{
public enum ApplicationRatingChoice : int
{
    YES,
    NO,
    NOT_NOW
}
}
