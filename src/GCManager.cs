/*
 * Connects the game to a platform leaderboard and achievement service through a wrapper obtained
 * from PlatformModulesProvider. The wrapper is kept in a static field that only init assigns.
 * OnEnable calls init only when the debug flag isGameCenterEnabled is set, so the static methods
 * depend on an enabled component having run first. While enabled, the component forwards
 * achievement progress and completion events from AchievementManager to the wrapper and shows a
 * popup when sign-in fails. Leaderboard ids come from the current hero type and achievement ids
 * from the mission description.
 */
using UnityEngine;
using brasatia.model;

public class GCManager : MonoBehaviour
{
	/// <summary>
	/// Shared by every instance and every static method; it stays null until init runs.
	/// </summary>
	private static GameCenterWrapper gameCenterWrapper;
	
	/// <summary>
	/// Both checks test the runtime type of the wrapper, so both are false while it is still null.
	/// </summary>
	public static bool IsAndroidGameCenter => gameCenterWrapper is GooglePlayGameCenter;
	public static bool IsAmazonGameCircle => gameCenterWrapper is AmazonGameCenter;

	public void init()
	{
		gameCenterWrapper = PlatformModulesProvider.Current.getGameCenterWrapper();
	}
	
	private void OnEnable()
	{
		if(SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.isGameCenterEnabled)
		{
			init();
			
			// Handlers are added only inside the flag check, so OnDisable tests the same flag to
			// remove exactly this set.
			gameCenterWrapper.playerFailedToAuthenticate += playerFailedToAuthenticate;
			SingletonMonoBehaviour<AchievementManager>.Instance.onAchievementProgress += onAchievementProgress;
			SingletonMonoBehaviour<AchievementManager>.Instance.onAchievementSuccess += onAchievementSuccess;
			SingletonMonoBehaviour<AchievementManager>.Instance.onValidateFinshedAchievement += onValidateFinishedAchievement;
		}
	}

	private void OnDisable()
	{
		// Any exception raised while unsubscribing, such as one from a singleton lookup, is caught
		// and dropped, so disabling never propagates it.
		try
		{
			if(SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.isGameCenterEnabled)
			{
				gameCenterWrapper.playerFailedToAuthenticate -= playerFailedToAuthenticate;
				SingletonMonoBehaviour<AchievementManager>.Instance.onAchievementProgress -= onAchievementProgress;
				SingletonMonoBehaviour<AchievementManager>.Instance.onAchievementSuccess -= onAchievementSuccess;
				SingletonMonoBehaviour<AchievementManager>.Instance.onValidateFinshedAchievement -= onValidateFinishedAchievement;
			}
		}
		catch(System.Exception) {}
	}

	private void playerFailedToAuthenticate(string iErrorMessage)
	{
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("gamecenter.login.failed")+"\n"+iErrorMessage, MenuInterfaceManager.PopupButton.BUTTON_OK);
	}
	
	// -- LEADERBOARD --
	
	public static void ShowLeaderboardOnCurrentHero()
	{
		if(!SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.isGameCenterEnabled)
		{
			return;
		}
		
		string leaderboardID = getLeaderboardId(SingletonMonoBehaviour<RunnerSingleton>.Instance.CurrentHeroSetup.Hero);
		gameCenterWrapper.showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScopeWrapped.AllTime, leaderboardID);
	}

	public static void UpdateScore(long score)
	{
		if(!SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.isGameCenterEnabled)
		{
			return;
		}
		
		string leaderboardID = getLeaderboardId(SingletonMonoBehaviour<RunnerSingleton>.Instance.CurrentHeroSetup.Hero);
		gameCenterWrapper.updateScore(score, leaderboardID);
	}

	private static string getLeaderboardId(HeroType heroType)
	{
		// A hero type that prints as Foo gives "foo_best_distance" in a release build and
		// "foo_best_distance_beta" in any other build type.
		string result = heroType.ToString().ToLower() + "_best_distance";
		result = addBetaSuffixIfNeeded(result);
		return result;
	}

	private static string addBetaSuffixIfNeeded(string text)
	{
		if(BuildInfo.Current.versionType != BuildInfo.VersionType.RELEASE)
		{
			text += "_beta";
		}

		return text;
	}

	// -- AUTHENTICATION --
	
	public static bool StartAuthenticationIfNeeded()
	{
		if(!SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.isGameCenterEnabled)
		{
			return false;
		}
		
		// Returns true only when it has just asked the wrapper to sign in; false means the feature
		// is off or the player is already signed in.
		if(!gameCenterWrapper.isPlayerAuthenticated())
		{
			gameCenterWrapper.authenticateLocalPlayer();
			return true;
		}

		return false;
	}

	// -- ACHIEVEMENT --

	public static void ShowAchievements()
	{
		if(!SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.isGameCenterEnabled)
		{
			return;
		}
		
		gameCenterWrapper.showAchievements();
	}
	
	private void onAchievementProgress(ProgressTrackedMission obj)
	{
		// Reports made while signed out are dropped, not queued for later.
		if(!gameCenterWrapper.isPlayerAuthenticated())
		{
			return;
		}
		
		// The last progress is scaled by 100, so a value of 0.25 is reported as 25.
		gameCenterWrapper.reportAchievement(getAchievementId(obj.Description), obj.GetLastProgress() * 100f);
	}

	private void onAchievementSuccess(ProgressTrackedMission obj)
	{
		if(!gameCenterWrapper.isPlayerAuthenticated())
		{
			return;
		}
		
		gameCenterWrapper.reportAchievement(getAchievementId(obj.Description), 100f);
	}

	private void onValidateFinishedAchievement(MissionDescription obj)
	{
		if(!gameCenterWrapper.isPlayerAuthenticated())
		{
			return;
		}
		
		gameCenterWrapper.reportAchievement(getAchievementId(obj), 100f);
	}
	
	private static string getAchievementId(MissionDescription descriptor)
	{
		// The cast requires every mission that reaches this point to be a HeroMissionDescription.
		HeroMissionDescription missionDescriptor = (HeroMissionDescription)descriptor;

		AchievementIdType achievementIdType = gameCenterWrapper.getAchievementIdType();
		// The wrapper decides the id scheme: name-based ids get the build suffix, and bundle ids
		// are sent unchanged.
		if(AchievementIdType.ByAchievementName == achievementIdType)
		{
			return addBetaSuffixIfNeeded(missionDescriptor.GameCenterId);
		}
		else
		{
			return missionDescriptor.BundleId;
		}
	}
	
	// -- UTILS --
	
	public static bool isEnabled()
	{
		// Unlike the other public methods, this one skips the debug flag check and calls the
		// wrapper directly, so init must have run.
		return gameCenterWrapper.isEnabled();
	}
}
