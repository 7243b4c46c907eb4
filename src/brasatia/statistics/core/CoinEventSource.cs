/*
 * Origins of a coin event: a coin entity or a guard reward.
 */
namespace brasatia.statistics.core
{
	public enum CoinEventSource
	{
		COIN_ENTITY,
		GUARD_REWARD
	}
}
