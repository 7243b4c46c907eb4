namespace brasatia.donjon.objectives
{
	/// <summary>
	/// What a dungeon run counts toward its challenge's goal; its value at the run's end is the score.
	/// </summary>
	public interface DonjonChallengeObjective
	{
		float getValue();
	}
}
