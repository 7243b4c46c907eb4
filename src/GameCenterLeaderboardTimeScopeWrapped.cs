/// <summary>
/// Leaderboard time scope; value + 1 is the Play Games scope (whose first value is Unknown).
/// </summary>
public enum GameCenterLeaderboardTimeScopeWrapped
{
	Today,
	ThisWeek,
	AllTime
}
