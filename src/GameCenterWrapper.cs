using System;

/// <summary>
/// One platform's game center (sign-in, leaderboards, achievements), held by GCManager.
/// </summary>
public interface GameCenterWrapper
{
	event Action<string> playerFailedToAuthenticate;
	void destroy();
	bool isPlayerAuthenticated();
	void authenticateLocalPlayer();
	void showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScopeWrapped timeScope, string leaderboardId);
	void showAchievements();
	void updateScore(long score, string leaderboardId);
	void reportAchievement(string achievementId, float progressionPercent);
	bool isEnabled();
	AchievementIdType getAchievementIdType();
}
