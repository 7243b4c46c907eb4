/// <summary>
/// What a finished run hands to the game-over screens and analytics.
/// </summary>
public class RunResult
{
	/// <summary>
	/// The XP potion was used during the run: the run's experience gain is doubled.
	/// </summary>
	public readonly bool xpPotionUsed;
	public readonly int coinEarned;
	public readonly int kills;
	public readonly int distance;

	public RunResult(bool xpPotionUsed, int coinEarned, int kills, int distance)
	{
		this.xpPotionUsed = xpPotionUsed;
		this.coinEarned = coinEarned;
		this.kills = kills;
		this.distance = distance;
	}
}
