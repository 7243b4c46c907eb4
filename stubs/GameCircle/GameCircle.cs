// Stand-in for the Amazon GameCircle plug-in's AGS clients (not its code): the service for this machine's Amazon account; calls are logged.
using System;
using System.Collections.Generic;
using Prime31;

public class AGSProfile
{
}

public class AGSLeaderboard
{
	public string id;
	public string name;
	public string displayText;
}

/// <summary>
/// Every call of the AGS clients is recorded in <see cref="calls"/> and logged. Init (at each launch) makes the
/// service ready on a later frame; before that, scores and achievement progress answer their failure events. The
/// service keeps each leaderboard's best score and each achievement's progress in the device's storage (PlayerPrefs
/// "GameCircleScores", "GameCircleProgress"); its overlays show them in their log line.
/// </summary>
public static class AGSClient
{
	public static readonly List<string> calls = new List<string>();

	internal static readonly Dictionary<string, long> s_bestScores = new Dictionary<string, long>();
	internal static readonly Dictionary<string, float> s_achievementProgress = new Dictionary<string, float>();
	private static bool s_ready;

	internal static void record(string call)
	{
		PluginHost.Record(calls, "GameCircle", call);
	}

	public static event Action ServiceReadyEvent;

	public static event Action<string> ServiceNotReadyEvent;

	public static void Init(bool supportsLeaderboards, bool supportsAchievements, bool supportsWhispersync)
	{
		record("Init " + supportsLeaderboards + " " + supportsAchievements + " " + supportsWhispersync);
		s_ready = false;
		PluginHost.Restore("GameCircleScores", s_bestScores);
		PluginHost.Restore("GameCircleProgress", s_achievementProgress);
		PluginHost.Post(() =>
		{
			s_ready = true;
			if (ServiceReadyEvent != null) ServiceReadyEvent();
		});
	}

	public static bool IsServiceReady()
	{
		return s_ready;
	}
}

public static class AGSLeaderboardsClient
{
	public static event Action<string> SubmitScoreSucceededEvent;

	public static event Action<string, string> SubmitScoreFailedEvent;

	public static event Action<List<AGSLeaderboard>> RequestLeaderboardsSucceededEvent;

	public static event Action<string> RequestLeaderboardsFailedEvent;

	public static void SubmitScore(string leaderboardId, long score)
	{
		AGSClient.record("SubmitScore " + leaderboardId + " " + score);
		bool ready = AGSClient.IsServiceReady();
		long best;
		if (ready)
		{
			AGSClient.s_bestScores[leaderboardId] = AGSClient.s_bestScores.TryGetValue(leaderboardId, out best) ? Math.Max(best, score) : score;
			PluginHost.Keep("GameCircleScores", AGSClient.s_bestScores);
		}
		PluginHost.Post(() =>
		{
			if (ready)
			{
				if (SubmitScoreSucceededEvent != null) SubmitScoreSucceededEvent(leaderboardId);
			}
			else if (SubmitScoreFailedEvent != null)
			{
				SubmitScoreFailedEvent(leaderboardId, "service not ready");
			}
		});
	}

	public static void ShowLeaderboardsOverlay()
	{
		AGSClient.record(PluginHost.Describe("ShowLeaderboardsOverlay", AGSClient.s_bestScores));
	}
}

public static class AGSAchievementsClient
{
	public static event Action<string> UpdateAchievementSucceededEvent;

	public static event Action<string, string> UpdateAchievementFailedEvent;

	public static void UpdateAchievementProgress(string achievementId, float progress)
	{
		AGSClient.record("UpdateAchievementProgress " + achievementId + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture));
		bool ready = AGSClient.IsServiceReady();
		float kept;
		if (ready)
		{
			AGSClient.s_achievementProgress[achievementId] = AGSClient.s_achievementProgress.TryGetValue(achievementId, out kept) ? Math.Max(kept, progress) : progress;
			PluginHost.Keep("GameCircleProgress", AGSClient.s_achievementProgress);
		}
		PluginHost.Post(() =>
		{
			if (ready)
			{
				if (UpdateAchievementSucceededEvent != null) UpdateAchievementSucceededEvent(achievementId);
			}
			else if (UpdateAchievementFailedEvent != null)
			{
				UpdateAchievementFailedEvent(achievementId, "service not ready");
			}
		});
	}

	public static void ShowAchievementsOverlay()
	{
		AGSClient.record(PluginHost.Describe("ShowAchievementsOverlay", AGSClient.s_achievementProgress));
	}
}

public static class AGSProfilesClient
{
	public static event Action<AGSProfile> PlayerAliasReceivedEvent;
}
