using System;
using UnityEngine;
using System.Collections.Generic;

#if UNITY_ANDROID
internal class GooglePlayGameCenter : GameCenterWrapper
{
	/// <summary>
	/// Called when the player fails receiving its alias.
	/// </summary>
	public event Action<string> playerFailedToAuthenticate;
	
	public GooglePlayGameCenter()
	{
		PlayGameServices.init("YOUR_GOOGLE_CLIENT_ID.apps.googleusercontent.com", true, true, true);
		SetDelegates();
	}

	public void destroy ()
	{
		PlayGameServices.signOut();
		
		UnsetDelegates();
	}
	
	void SetDelegates()
	{
		GPGManager.authenticationSucceededEvent += OnAuthenticationSucceededEvent;
		GPGManager.authenticationFailedEvent += OnAuthenticationFailedEvent;
		GPGManager.licenseCheckFailedEvent += OnLicenseCheckFailedEvent;
		GPGManager.userSignedOutEvent += OnUserSignedOutEvent;
		
		// Cloud SaveGames
		GPGManager.reloadDataForKeyFailedEvent += OnReloadDataForKeyFailedEvent;
		GPGManager.reloadDataForKeySucceededEvent += OnReloadDataForKeySucceededEvent;
		GPGManager.loadCloudDataForKeyFailedEvent += OnLoadCloudDataForKeyFailedEvent;
		GPGManager.loadCloudDataForKeySucceededEvent += OnLoadCloudDataForKeySucceededEvent;
		GPGManager.updateCloudDataForKeyFailedEvent += OnUpdateCloudDataForKeyFailedEvent;
		GPGManager.updateCloudDataForKeySucceededEvent += OnUpdateCloudDataForKeySucceededEvent;
		GPGManager.clearCloudDataForKeyFailedEvent += OnClearCloudDataForKeyFailedEvent;
		GPGManager.clearCloudDataForKeySucceededEvent += OnClearCloudDataForKeySucceededEvent;
		GPGManager.deleteCloudDataForKeyFailedEvent += OnDeleteCloudDataForKeyFailedEvent;
		GPGManager.deleteCloudDataForKeySucceededEvent += OnDeleteCloudDataForKeySucceededEvent;
		
		// Achievements
		GPGManager.unlockAchievementFailedEvent += OnUnlockAchievementFailedEvent;
		GPGManager.unlockAchievementSucceededEvent += OnUnlockAchievementSucceededEvent;
		GPGManager.incrementAchievementFailedEvent += OnIncrementAchievementFailedEvent;
		GPGManager.incrementAchievementSucceededEvent += OnIncrementAchievementSucceededEvent;
		GPGManager.revealAchievementFailedEvent += OnRevealAchievementFailedEvent;
		GPGManager.revealAchievementSucceededEvent += OnRevealAchievementSucceededEvent;
		
		// Leaderboards
		GPGManager.submitScoreFailedEvent += OnSubmitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent += OnSubmitScoreSucceededEvent;
		GPGManager.loadScoresFailedEvent += OnLoadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent += OnLoadScoresSucceededEvent;
	}
	
	void UnsetDelegates()
	{
		// Remove all event handlers
		GPGManager.authenticationSucceededEvent -= OnAuthenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= OnAuthenticationFailedEvent;
		GPGManager.licenseCheckFailedEvent -= OnLicenseCheckFailedEvent;
		GPGManager.userSignedOutEvent -= OnUserSignedOutEvent;

		// Cloud SaveGames
		GPGManager.reloadDataForKeyFailedEvent -= OnReloadDataForKeyFailedEvent;
		GPGManager.reloadDataForKeySucceededEvent -= OnReloadDataForKeySucceededEvent;
		GPGManager.loadCloudDataForKeyFailedEvent -= OnLoadCloudDataForKeyFailedEvent;
		GPGManager.loadCloudDataForKeySucceededEvent -= OnLoadCloudDataForKeySucceededEvent;
		GPGManager.updateCloudDataForKeyFailedEvent -= OnUpdateCloudDataForKeyFailedEvent;
		GPGManager.updateCloudDataForKeySucceededEvent -= OnUpdateCloudDataForKeySucceededEvent;
		GPGManager.clearCloudDataForKeyFailedEvent -= OnClearCloudDataForKeyFailedEvent;
		GPGManager.clearCloudDataForKeySucceededEvent -= OnClearCloudDataForKeySucceededEvent;
		GPGManager.deleteCloudDataForKeyFailedEvent -= OnDeleteCloudDataForKeyFailedEvent;
		GPGManager.deleteCloudDataForKeySucceededEvent -= OnDeleteCloudDataForKeySucceededEvent;

		// Achievements
		GPGManager.unlockAchievementFailedEvent -= OnUnlockAchievementFailedEvent;
		GPGManager.unlockAchievementSucceededEvent -= OnUnlockAchievementSucceededEvent;
		GPGManager.incrementAchievementFailedEvent -= OnIncrementAchievementFailedEvent;
		GPGManager.incrementAchievementSucceededEvent -= OnIncrementAchievementSucceededEvent;
		GPGManager.revealAchievementFailedEvent -= OnRevealAchievementFailedEvent;
		GPGManager.revealAchievementSucceededEvent -= OnRevealAchievementSucceededEvent;

		// Leaderboards
		GPGManager.submitScoreFailedEvent -= OnSubmitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent -= OnSubmitScoreSucceededEvent;
		GPGManager.loadScoresFailedEvent -= OnLoadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent -= OnLoadScoresSucceededEvent;
	}
	
	void OnAuthenticationSucceededEvent(string param)
	{
		Debug.Log("authenticationSucceededEvent: " + param);
		
		PlayerPrefsStore.SetBool("isGPGConnectedInPast", true);
	}
	
	void OnAuthenticationFailedEvent(string error)
	{
		Debug.Log("authenticationFailedEvent: " + error);
	}
	
	void OnLicenseCheckFailedEvent()
	{
		Debug.Log("licenseCheckFailedEvent");
	}
	
	void OnUserSignedOutEvent()
	{
		Debug.Log("userSignedOutEvent");
	}
	
	void OnReloadDataForKeyFailedEvent(string error)
	{
		Debug.Log("reloadDataForKeyFailedEvent: " + error);
	}
	
	void OnReloadDataForKeySucceededEvent(string param)
	{
		Debug.Log("reloadDataForKeySucceededEvent: " + param);
	}
	
	void OnLoadCloudDataForKeyFailedEvent(string error)
	{
		Debug.Log("loadCloudDataForKeyFailedEvent: " + error);
	}
	
	void OnLoadCloudDataForKeySucceededEvent(int key, string data)
	{
		Debug.Log("loadCloudDataForKeySucceededEvent:" + data);
	}
	
	void OnUpdateCloudDataForKeyFailedEvent(string error)
	{
		Debug.Log("updateCloudDataForKeyFailedEvent: " + error);
	}
	
	void OnUpdateCloudDataForKeySucceededEvent(int key, string data)
	{
		Debug.Log("updateCloudDataForKeySucceededEvent: " + data);
	}
	
	void OnClearCloudDataForKeyFailedEvent(string error)
	{
		Debug.Log("clearCloudDataForKeyFailedEvent: " + error);
	}
	
	void OnClearCloudDataForKeySucceededEvent(string param)
	{
		Debug.Log("clearCloudDataForKeySucceededEvent: " + param);
	}
	
	void OnDeleteCloudDataForKeyFailedEvent(string error)
	{
		Debug.Log("deleteCloudDataForKeyFailedEvent: " + error);
	}
	
	void OnDeleteCloudDataForKeySucceededEvent(string param)
	{
		Debug.Log("deleteCloudDataForKeySucceededEvent: " + param);
	}
	
	void OnUnlockAchievementFailedEvent(string achievementId, string error)
	{
		Debug.Log("unlockAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
	}
	
	void OnUnlockAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
	{
		Debug.Log("unlockAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked);
	}
	
	void OnIncrementAchievementFailedEvent(string achievementId, string error)
	{
		Debug.Log("incrementAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
	}
	
	void OnIncrementAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
	{
		Debug.Log("incrementAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked);
	}
	
	void OnRevealAchievementFailedEvent(string achievementId, string error)
	{
		Debug.Log("revealAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
	}
	
	void OnRevealAchievementSucceededEvent(string achievementId)
	{
		Debug.Log("revealAchievementSucceededEvent: " + achievementId);
	}
	
	void OnSubmitScoreFailedEvent(string leaderboardId, string error)
	{
		Debug.Log("submitScoreFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error);
	}
	
	void OnSubmitScoreSucceededEvent(string leaderboardId, Dictionary<string, object> scoreReport)
	{
		Debug.Log("submitScoreSucceededEvent");
		Prime31.Utils.logObject(scoreReport);
	}
	
	void OnLoadScoresFailedEvent(string leaderboardId, string error)
	{
		Debug.Log("loadScoresFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error);
	}
	
	void OnLoadScoresSucceededEvent(List<GPGScore> scores)
	{
		Debug.Log("loadScoresSucceededEvent");
		Prime31.Utils.logObject(scores);
	}
	
	public void RaisePlayerFailedToAuthenticate(string errorMessage)
	{
		if (playerFailedToAuthenticate != null)
		{
			playerFailedToAuthenticate(errorMessage);
		}
	}
	
	public bool isPlayerAuthenticated ()
	{
		bool authenticated = false;
		authenticated = PlayGameServices.isSignedIn();
		
		return authenticated;
	}
	
	public void authenticateLocalPlayer ()
	{
		PlayGameServices.authenticate();
	}

	public void showLeaderboardWithTimeScopeAndLeaderboard (GameCenterLeaderboardTimeScopeWrapped timeScope, string leaderboardId)
	{
		leaderboardId = translateLeaderboardId(leaderboardId);

		if (string.IsNullOrEmpty(leaderboardId) || leaderboardId.ToLower().Equals("all"))
		{
			PlayGameServices.showLeaderboards();
		}
		else
		{
			GPGLeaderboardTimeScope apiTimeScope = (GPGLeaderboardTimeScope)(timeScope + 1);
			PlayGameServices.showLeaderboard(leaderboardId, apiTimeScope);
		}
	}

	public void showAchievements ()
	{
		PlayGameServices.showAchievements();
	}

	public void updateScore (long score, string leaderboardId)
	{
		leaderboardId = translateLeaderboardId(leaderboardId);

		PlayGameServices.submitScore(leaderboardId, score);
	}
	
	public void reportAchievement (string achievementId, float progressionPercent)
	{
		if (achievementId != String.Empty)
		{
			// Play games adds the steps it is given, so only the part of the progression not yet
			// reported is sent, and the reported part is kept.
			string reportedKey = "GPGReportedPercent_" + achievementId;
			int percent = (int)progressionPercent;
			int reportedPercent = PlayerPrefsStore.GetInt(reportedKey, 0);
			if (percent > reportedPercent)
			{
				PlayGameServices.incrementAchievement(achievementId, percent - reportedPercent);
				PlayerPrefsStore.SetInt(reportedKey, percent);
			}
		}
	}
	
	public bool isEnabled()
	{
		return true;
	}
	
	public AchievementIdType getAchievementIdType()
	{
		return AchievementIdType.GOOGLE_ID;
	}

	private string translateLeaderboardId(string leaderboardId)
	{
		if (leaderboardId == null)
		{
			return null;
		}

		string newLeaderboardId;
		LeaderboardIds.LeaderboardIdMap.TryGetValue(leaderboardId, out newLeaderboardId);
		
		return newLeaderboardId;
	}
}
#endif
