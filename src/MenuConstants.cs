public static class MenuConstants
{
	/// <summary>
	/// The screen a menu state opens on.
	/// </summary>
	public enum MenuEntryPoint
	{
		SHOP,
		QUEST,
		LEADERBOARD
	}
}
