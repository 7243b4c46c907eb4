/// <summary>
/// Which id a game center knows an achievement by: the store-generated id (the mission's BundleId)
/// or the achievement's own name (its GameCenterId).
/// </summary>
public enum AchievementIdType
{
	GOOGLE_ID,
	ByAchievementName
}
