using System;
using System.Collections.Generic;
using UnityEngine;

#if UNITY_ANDROID
public class AmazonGameCenter : GameCenterWrapper
{
	/// <summary>
	/// Called when the player fails receiving its alias.
	/// </summary>
	public event Action<string> playerFailedToAuthenticate;

	public AmazonGameCenter()
	{
		AGSClient.ServiceNotReadyEvent += onServiceNotReady;
		AGSClient.ServiceReadyEvent += OnServiceReadyEvent;

		AGSAchievementsClient.UpdateAchievementFailedEvent += OnUpdateAchievementFailed;
		AGSAchievementsClient.UpdateAchievementSucceededEvent += OnUpdateAchievementSucceeded;

		AGSLeaderboardsClient.SubmitScoreFailedEvent += OnSubmitScoreFailed;
		AGSLeaderboardsClient.SubmitScoreSucceededEvent += OnSubmitScoreSucceeded;

		AGSLeaderboardsClient.RequestLeaderboardsSucceededEvent += OnRequestLeaderboardsSucceeded;
		AGSLeaderboardsClient.RequestLeaderboardsFailedEvent += OnRequestLeaderboardsFailed;

		AGSProfilesClient.PlayerAliasReceivedEvent += OnPlayerAliasReceived;

		AGSClient.Init(true, false, false);
	}
	
	void OnPlayerAliasReceived (AGSProfile obj)
	{
		Debug.Log("Player alias received : " + obj);
	}
	
	void onServiceNotReady(string obj)
	{
		Debug.Log("Fail to authenticate");

		if (playerFailedToAuthenticate != null)
		{
			playerFailedToAuthenticate(obj);
		}
	}
	
	static void OnUpdateAchievementFailed (string achievementId, string failureReason)
	{
		Debug.Log ("Report achievement " + achievementId + " FAILED : " + failureReason);
	}
	
	static void OnUpdateAchievementSucceeded (string achievementId)
	{
		Debug.Log ("Report achievement OK : " + achievementId);
	}

	static void OnSubmitScoreFailed (string leaderboardId, string reason)
	{
		Debug.Log ("Report score for " + leaderboardId + " FAILED : " + reason);
	}

	static void OnSubmitScoreSucceeded (string leaderboardId)
	{
		Debug.Log ("Report score OK ");
	}
	
	static void OnServiceReadyEvent ()
	{
		Debug.Log ("playerAuthenticated");
	}
	
	static void OnUserSignedOutEvent ()
	{
		Debug.Log ("playerLogOut");
	}
	
	void OnRequestLeaderboardsSucceeded (List<AGSLeaderboard> leaderboards)
	{
		Debug.Log("onRequestLeaderboardsSucceeded : " + leaderboards.Count);
		foreach (var leaderboard in leaderboards) {
			Debug.Log(leaderboard.id + " / " + leaderboard.name + " / " + leaderboard.displayText);
		}
		
	}
	
	void OnRequestLeaderboardsFailed (string obj)
	{
		Debug.Log ("onRequestLeaderboardsFailed : " + obj);
	}
	
	public bool isPlayerAuthenticated ()
	{
		Debug.Log("Amazon isPlayerAuthenticated (request leaderboards)");
		
		// On Amazon, we consider the player is always authenticated
		return true;
	}
	
	public void authenticateLocalPlayer ()
	{
		// No authentication on amazon
	}
	
	public void showLeaderboardWithTimeScopeAndLeaderboard (GameCenterLeaderboardTimeScopeWrapped timeScope, string leaderboardId)
	{
		AGSLeaderboardsClient.ShowLeaderboardsOverlay();
	}
	
	public void showAchievements ()
	{
		AGSAchievementsClient.ShowAchievementsOverlay();
	}
	
	public void updateScore (long score, string leaderboardId)
	{
		if (!AGSClient.IsServiceReady ())
		{
			Debug.Log("Service not ready");
			return;
		}
		Debug.Log("Amazon UpdateScore : " + score + " / " + leaderboardId);
		
		AGSLeaderboardsClient.SubmitScore (leaderboardId, score);
	}
	
	public void reportAchievement (string achievementId, float progressionPercent)
	{
		AGSAchievementsClient.UpdateAchievementProgress (achievementId, progressionPercent);
	}
	
	public bool isEnabled()
	{
		return true;
	}
	
	public AchievementIdType getAchievementIdType()
	{
		return AchievementIdType.ByAchievementName;
	}
	
	public void destroy ()
	{
		
	}

}
#endif
