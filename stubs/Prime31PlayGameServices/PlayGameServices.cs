// Stand-in for Prime31's PlayGameServices (not Prime31's code): Google Play games services, never signed in here unless a test allows it.
using System.Collections.Generic;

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
/// Every call is recorded in <see cref="calls"/>. Not signed in by default: authenticate answers
/// GPGManager.authenticationFailedEvent, and score and achievement calls answer their failure events.
/// Test hook, set only by tests: <see cref="TestSignInSucceeds"/>.
/// </summary>
public static class PlayGameServices
{
	public static readonly List<string> calls = new List<string>();

	/// <summary>Test hook: when true, authenticate signs in.</summary>
	public static bool TestSignInSucceeds;

	private static bool s_signedIn;

	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews)
	{
		calls.Add("init " + clientId);
	}

	public static void authenticate()
	{
		calls.Add("authenticate");
		s_signedIn = TestSignInSucceeds;
		GPGManager.postAuthentication(s_signedIn);
	}

	public static bool isSignedIn()
	{
		return s_signedIn;
	}

	public static void signOut()
	{
		calls.Add("signOut");
		if (s_signedIn)
		{
			s_signedIn = false;
			GPGManager.postSignedOut();
		}
	}

	public static void showLeaderboards()
	{
		calls.Add("showLeaderboards");
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
	{
		calls.Add("showLeaderboard " + leaderboardId + " " + timeScope);
	}

	public static void showAchievements()
	{
		calls.Add("showAchievements");
	}

	public static void submitScore(string leaderboardId, long score)
	{
		calls.Add("submitScore " + leaderboardId + " " + score);
		GPGManager.postSubmitScore(leaderboardId, score, s_signedIn);
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		calls.Add("incrementAchievement " + achievementId + " " + numSteps);
		GPGManager.postIncrementAchievement(achievementId, s_signedIn);
	}
}
