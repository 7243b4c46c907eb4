/// <summary>
/// A dungeon run's difficulty, as DonjonRun.difficulty holds it (0, 1, 2).
/// </summary>
public enum DonjonDifficulty
{
	EASY,
	MEDIUM,
	HARD
}
