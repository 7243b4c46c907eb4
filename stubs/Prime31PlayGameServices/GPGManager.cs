// Stand-in for Prime31's GPGManager (not Prime31's code): the events Google Play games services answer with.
using System;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// Only the authentication success, sign-out, score submission and achievement increment events are
/// raised in this stub; the others, such as authenticationFailedEvent and the cloud data and
/// loadScores events, never fire, whereas the plugin raises them as the service answers.
/// </summary>
public static class GPGManager
{
	private const string NotSignedIn = "not signed in";

	public static event Action<string> authenticationSucceededEvent, authenticationFailedEvent;

	public static event Action licenseCheckFailedEvent, userSignedOutEvent;

	public static event Action<string> reloadDataForKeyFailedEvent, reloadDataForKeySucceededEvent;

	public static event Action<string> loadCloudDataForKeyFailedEvent, updateCloudDataForKeyFailedEvent;

	public static event Action<int, string> loadCloudDataForKeySucceededEvent, updateCloudDataForKeySucceededEvent;

	public static event Action<string> clearCloudDataForKeyFailedEvent, clearCloudDataForKeySucceededEvent;

	public static event Action<string> deleteCloudDataForKeyFailedEvent, deleteCloudDataForKeySucceededEvent;

	public static event Action<string, string> unlockAchievementFailedEvent, incrementAchievementFailedEvent, revealAchievementFailedEvent;

	public static event Action<string, bool> unlockAchievementSucceededEvent, incrementAchievementSucceededEvent;

	public static event Action<string> revealAchievementSucceededEvent;

	public static event Action<string, string> submitScoreFailedEvent, loadScoresFailedEvent;

	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;

	public static event Action<List<GPGScore>> loadScoresSucceededEvent;

	internal static void postAuthentication(string playerName)
	{
		PluginHost.Post(() =>
		{
			if (authenticationSucceededEvent != null) authenticationSucceededEvent(playerName);
		});
	}

	internal static void postSignedOut()
	{
		PluginHost.Post(() =>
		{
			if (userSignedOutEvent != null) userSignedOutEvent();
		});
	}

	internal static void postSubmitScore(string leaderboardId, long score, bool signedIn)
	{
		PluginHost.Post(() =>
		{
			if (!signedIn)
			{
				if (submitScoreFailedEvent != null) submitScoreFailedEvent(leaderboardId, NotSignedIn);
			}
			else if (submitScoreSucceededEvent != null)
			{
				submitScoreSucceededEvent(leaderboardId, new Dictionary<string, object> { { "leaderboardId", leaderboardId }, { "score", score } });
			}
		});
	}

	internal static void postIncrementAchievement(string achievementId, bool signedIn)
	{
		PluginHost.Post(() =>
		{
			if (!signedIn)
			{
				if (incrementAchievementFailedEvent != null) incrementAchievementFailedEvent(achievementId, NotSignedIn);
			}
			else if (incrementAchievementSucceededEvent != null)
			{
				incrementAchievementSucceededEvent(achievementId, false);
			}
		});
	}
}
