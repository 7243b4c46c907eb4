// Stand-in for Prime31's PlayGameServices (not Prime31's code): Google Play games services for this machine's player; calls are logged.
using System.Collections.Generic;
using Prime31;

public enum GPGLeaderboardTimeScope
{
	Unknown,
	Today,
	ThisWeek,
	AllTime
}

public class GPGScore
{
}

/// <summary>
/// Every call is recorded in <see cref="calls"/> and logged. A session (init, at each launch) starts signed out:
/// score and achievement calls answer their failure events until authenticate signs in this machine's player,
/// named by RUNNER_SOCIAL_USER ("Player" when unset). The service keeps each leaderboard's best score and each
/// achievement's steps in the device's storage (PlayerPrefs "PlayGameServicesScores", "PlayGameServicesSteps");
/// its screens show them in their log line.
/// </summary>
public static class PlayGameServices
{
	public static readonly List<string> calls = new List<string>();

	private static readonly Dictionary<string, long> s_bestScores = new Dictionary<string, long>();
	private static readonly Dictionary<string, int> s_achievementSteps = new Dictionary<string, int>();
	private static bool s_signedIn;

	private static void record(string call)
	{
		PluginHost.Record(calls, "PlayGameServices", call);
	}

	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews)
	{
		record("init " + clientId);
		s_signedIn = false;
		PluginHost.Restore("PlayGameServicesScores", s_bestScores);
		PluginHost.Restore("PlayGameServicesSteps", s_achievementSteps);
	}

	public static void authenticate()
	{
		record("authenticate");
		s_signedIn = true;
		GPGManager.postAuthentication(System.Environment.GetEnvironmentVariable("RUNNER_SOCIAL_USER") ?? "Player");
	}

	public static bool isSignedIn()
	{
		return s_signedIn;
	}

	public static void signOut()
	{
		record("signOut");
		if (s_signedIn)
		{
			s_signedIn = false;
			GPGManager.postSignedOut();
		}
	}

	public static void showLeaderboards()
	{
		record(PluginHost.Describe("showLeaderboards", s_bestScores));
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
	{
		long best;
		record("showLeaderboard " + leaderboardId + " " + timeScope + ": " + (s_bestScores.TryGetValue(leaderboardId, out best) ? best.ToString() : "no score"));
	}

	public static void showAchievements()
	{
		record(PluginHost.Describe("showAchievements", s_achievementSteps));
	}

	public static void submitScore(string leaderboardId, long score)
	{
		record("submitScore " + leaderboardId + " " + score);
		if (s_signedIn)
		{
			long best;
			s_bestScores[leaderboardId] = s_bestScores.TryGetValue(leaderboardId, out best) ? System.Math.Max(best, score) : score;
			PluginHost.Keep("PlayGameServicesScores", s_bestScores);
		}
		GPGManager.postSubmitScore(leaderboardId, score, s_signedIn);
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		record("incrementAchievement " + achievementId + " " + numSteps);
		if (s_signedIn)
		{
			int steps;
			s_achievementSteps[achievementId] = (s_achievementSteps.TryGetValue(achievementId, out steps) ? steps : 0) + numSteps;
			PluginHost.Keep("PlayGameServicesSteps", s_achievementSteps);
		}
		GPGManager.postIncrementAchievement(achievementId, s_signedIn);
	}
}
