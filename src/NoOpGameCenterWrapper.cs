/*
 * Game center that does nothing: it reports no signed-in player and is disabled, ignores scores,
 * achievements and screens, and names achievements by name.
 */
using System;

/// <summary>
/// No game center: never signed in, disabled, every call does nothing.
/// </summary>
public class NoOpGameCenterWrapper : GameCenterWrapper
{
	/// <summary>
	/// Handlers added here are discarded, so none is ever called.
	/// </summary>
	public event Action<string> playerFailedToAuthenticate { add { } remove { } }

	public void destroy() { }

	public bool isPlayerAuthenticated() { return false; }

	public void authenticateLocalPlayer() { }

	public void showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScopeWrapped timeScope, string leaderboardId) { }

	public void showAchievements() { }

	public void updateScore(long score, string leaderboardId) { }

	public void reportAchievement(string achievementId, float progressionPercent) { }

	public bool isEnabled() { return false; }

	public AchievementIdType getAchievementIdType() { return AchievementIdType.ByAchievementName; }
}
