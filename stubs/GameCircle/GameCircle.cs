// Stand-in for the Amazon GameCircle plug-in's AGS clients (not its code): the service is never ready here unless a test allows it; calls are recorded.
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
/// Every call of the AGS clients is recorded in <see cref="calls"/>. Not ready by default: Init answers
/// ServiceNotReadyEvent, and scores and achievement progress answer their failure events.
/// Test hook, set only by tests: <see cref="TestServiceReady"/>.
/// </summary>
public static class AGSClient
{
	public static readonly List<string> calls = new List<string>();

	/// <summary>Test hook: when true, Init makes the service ready.</summary>
	public static bool TestServiceReady;

	private static bool s_ready;

	public static event Action ServiceReadyEvent;

	public static event Action<string> ServiceNotReadyEvent;

	public static void Init(bool supportsLeaderboards, bool supportsAchievements, bool supportsWhispersync)
	{
		calls.Add("Init " + supportsLeaderboards + " " + supportsAchievements + " " + supportsWhispersync);
		s_ready = TestServiceReady;
		bool ready = s_ready;
		PluginHost.Post(() =>
		{
			if (ready)
			{
				if (ServiceReadyEvent != null) ServiceReadyEvent();
			}
			else if (ServiceNotReadyEvent != null)
			{
				ServiceNotReadyEvent("service not ready: no GameCircle here");
			}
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
		AGSClient.calls.Add("SubmitScore " + leaderboardId + " " + score);
		bool ready = AGSClient.IsServiceReady();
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
		AGSClient.calls.Add("ShowLeaderboardsOverlay");
	}
}

public static class AGSAchievementsClient
{
	public static event Action<string> UpdateAchievementSucceededEvent;

	public static event Action<string, string> UpdateAchievementFailedEvent;

	public static void UpdateAchievementProgress(string achievementId, float progress)
	{
		AGSClient.calls.Add("UpdateAchievementProgress " + achievementId + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture));
		bool ready = AGSClient.IsServiceReady();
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
		AGSClient.calls.Add("ShowAchievementsOverlay");
	}
}

public static class AGSProfilesClient
{
	public static event Action<AGSProfile> PlayerAliasReceivedEvent;
}
