/*
 * Fetches the tournament leaderboard from the game server and keeps a participant list with the
 * local player added first. Start requests the leaderboard when the player already has a server
 * account; otherwise it calls the application endpoint without a callback. A reply passes through
 * onRequestGetLeaderboardFinished, which syncs the shared local player and rebuilds the list. It
 * then restarts two coroutines: one repeats the request after the server's refresh delay, and one
 * resets the local score when the tournament time runs out. The last rank and the time left are
 * saved in preferences.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using System.Linq;

public class LeaderboardManager : SingletonMonoBehaviour<LeaderboardManager>
{
	/// <summary>
	/// Static, so any code can tell whether a request is in flight; it is set when a request is
	/// sent and cleared when its reply arrives, whether the request failed or succeeded.
	/// </summary>
	public static bool IsDoingLeaderboardRequest = false;

	private int mPlayerLastRank;
	public int playerLastRank	{ get { return mPlayerLastRank; } }

	private int mTimeLeft;
	public int timeLeft
	{
		get { return mTimeLeft; }
		set 
		{ 
			mTimeLeft = value; 
			// Saves the value together with the current time as a timestamp, both under fixed
			// preference keys.
			PlayerPrefsStore.SetInt("PREF_LAST_TOURNAMENT_TIME_LEFT", mTimeLeft);
			PlayerPrefsStore.SetInt("PREF_LAST_TOURNAMENT_TIME_DATE", DiagnosticsHelper.ConvertToTimestamp(System.DateTime.Now));
		}
	}

	private int mNextForceRequestInSecond;
	public int nextForceRequestInSecond
	{
		get { return mNextForceRequestInSecond; }
		set { mNextForceRequestInSecond = value; }
	}

	private int mClassementCacheValidityInSecond;
	public int classementCacheValidityInSecond
	{
		get { return mClassementCacheValidityInSecond; }
		set { mClassementCacheValidityInSecond = value; }
	}

	private List<LocalPlayer> mLeaderboardParticipants;
	public List<LocalPlayer> leaderboardParticipants
	{
		get { return mLeaderboardParticipants; }
		set { mLeaderboardParticipants = value; }
	}

	public void updateLeaderboard(TournamentData iLeaderboard)
	{
		// The local player goes in at index 0 and the server entries follow; the list is not
		// sorted here, because sortPlayers and updatePlayerRank do that.
		List<LocalPlayer> leaderboard = new List<LocalPlayer>();
		leaderboard.Add(GameManager.localPlayer.getLocalParticipant());
		leaderboard.AddRange(iLeaderboard.Players.Cast<LocalPlayer>());

		leaderboardParticipants = leaderboard;

		// A negative time left leaves the stored value, the notifications and the
		// end-of-tournament timer untouched.
		if(iLeaderboard.TimeLeft >= 0)
		{
			timeLeft = iLeaderboard.TimeLeft;
			LocalNotifications.ScheduleLocalNotifications();
		}
		
		// Set before the refresh coroutine restarts, because that coroutine reads the delay when
		// it begins.
		mNextForceRequestInSecond = iLeaderboard.RefreshBack;
		mClassementCacheValidityInSecond = iLeaderboard.RefreshFront;

		// Restart WaitForServerRequestsWhenInBackground coroutine
		StopCoroutine("waitToRestartRequestInBackgroundCoroutine");
		// StopCoroutine with a name stops only coroutines started with that same name string, so
		// both calls use the string form; restarting drops any pending wait, which leaves one
		// refresh timer running.
		StartCoroutine("waitToRestartRequestInBackgroundCoroutine");
		
		// Restart WaitForEndOfTournament coroutine
		if(iLeaderboard.TimeLeft >= 0)
			resetWaitForEndOfTournament();
	}
	
	public void stopWaitForEndOfTournament()
	{
		StopCoroutine("waitForEndOfTournament");
	}
	
	public void resetWaitForEndOfTournament()
	{
		stopWaitForEndOfTournament();
		StartCoroutine("waitForEndOfTournament");
	}


	private IEnumerator waitToRestartRequestInBackgroundCoroutine()
	{
		// After the wait it sends a background request, whose reply restarts this coroutine, so
		// the server is polled repeatedly.
		yield return new WaitForSeconds(SingletonMonoBehaviour<LeaderboardManager>.Instance.nextForceRequestInSecond);
		callGetLeaderboard(true);
	}

	private IEnumerator waitForEndOfTournament()
	{
		yield return new WaitForSeconds(SingletonMonoBehaviour<LeaderboardManager>.Instance.timeLeft);
		// Reached only if no later reset restarted the wait before it ran out.
		GameManager.localPlayer.resetScore();
	}

	public void sortPlayers()
	{
		leaderboardParticipants.Sort();
	}

	public override void Awake()
	{
		base.Awake();
		// -1 marks values that no server reply has set yet; the last rank defaults to
		// int.MaxValue, so the first time the player reaches first place counts.
		mTimeLeft = -1;
		mNextForceRequestInSecond = -1;
		mClassementCacheValidityInSecond = -1;
		mPlayerLastRank = PlayerPrefsStore.GetInt("PREF_PLAYER_LAST_RANK", int.MaxValue);
	}

	// Use this for initialization
	void Start ()
	{
		if(GameManager.localPlayer.hasServerAccount())
		{
			callGetLeaderboard(true);
		} 
		else
		{
			Hashtable requestParams = new Hashtable();
			requestParams.Add("key", BuildInfo.Current.versionCode + "" + BuildInfo.Current.bundleIdentifier.Substring(5));
			ServerRequest.DoServerRequest(this, "api/get/application", requestParams, null);
		}
	}

	// Request the server to send leaderboard
	public void callGetLeaderboard(bool isBackgroundRequest)
	{
		IsDoingLeaderboardRequest = true;
		
		// Show loading
		if (ObjectHelper.GetActive(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceLeaderboard.interfaceRanking.gameObject))
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceLeaderboard.closeInviteFriends();
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceLeaderboard.interfaceRanking.showLoading();
		}
		
		Hashtable requestParams = new Hashtable();
		requestParams.Add("f_accesstoken", Facebook.instance.accessToken);
		requestParams.Add("nid", GameManager.localPlayer.playerStatic.ServerId);
		requestParams.Add("key", BuildInfo.Current.bundleIdentifier.ToUpper() + "" + BuildInfo.Current.versionCode);
		// Device and locale fields are sent only when a push registration id exists.
		if (!string.IsNullOrEmpty(PluginsManager.RegistrationId))
		{
			requestParams.Add("devicetoken", PluginsManager.RegistrationId);
			requestParams.Add("os", PlatformModulesProvider.Current.getEcoSystemName());
			requestParams.Add("country", DialogUtility.GetCurrentCountryIsoCode().ToLower());
			requestParams.Add("language", Localizer.GetDeviceLanguage().ToLower());
		}

		string requestPageName = "api/get/leaderboard";
		// A background request goes to "api/get/leaderboard/back" and any other request to
		// "api/get/leaderboard/front".
		requestPageName += (isBackgroundRequest) ? "/back" : "/front";
		ServerRequest.DoServerRequest(this, requestPageName, requestParams, onRequestGetLeaderboardFinished);
	}

	public void onRequestGetLeaderboardFinished(JsonServerResult iServerResult)
	{
		IsDoingLeaderboardRequest = false;
		// Request failed
		if (iServerResult.HasError)
		{
			if (ObjectHelper.GetActive(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceLeaderboard.interfaceRanking.gameObject))
			{
				SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceLeaderboard.interfaceRanking.handleServerError(iServerResult.ErrorMessage, iServerResult.ErrorCode);
			}

			Debug.LogError("Request failed : "+iServerResult.ErrorMessage);
			SingletonMonoBehaviour<ErrorMessageManager>.Instance.ReportErrorToBackOffice("request failed", iServerResult);
		}
		// Request succeeded
		else
		{
			TournamentData aResult = TournamentData.Parse(iServerResult.RawJson);
			// The local player is synced before updateLeaderboard, so the local entry that
			// getLocalParticipant builds there carries the synced values.
			GameManager.localPlayer.setLocalPlayerFromLeaderboardJSONResult(this, aResult.Profile);
			updateLeaderboard(aResult);

			// A previous rank of zero or below is ignored.
			if (aResult.PreviousRank > 0)
			{
				MGameOverTournamentEnd.SetLastTournamentRank(aResult.PreviousRank);
			}
			
			// gift received (tournament prize)
			if(aResult.RewardCoins != 0)
			{
				// Any nonzero reward, including a negative one, is passed on to PendingRewards.
				PendingRewards.UpdatePendingRewards(aResult.RewardCoins);
			}

			// Update Front last request time
			MLeaderboardRanking.LastTimestampFrontRequest = DiagnosticsHelper.ConvertToTimestamp(System.DateTime.Now);
			
			// Refresh leaderboard display
			if (ObjectHelper.GetActive(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceLeaderboard.interfaceRanking.gameObject))
			{
				SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceLeaderboard.interfaceRanking.updateFriendTable();
			}
			
			// Refresh message center
			if (ObjectHelper.GetActive(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceLeaderboard.interfaceMessageCenter.gameObject))
			{
				SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceLeaderboard.interfaceMessageCenter.retrieveReceivedGifts();
			}
		}
	}

	public LocalPlayer getParticipantFromFacebookID(string mPlayerFacebookID)
	{
		if (leaderboardParticipants == null)
			return null;
		for (int i = 0; i < leaderboardParticipants.Count; i++)
		{
			// A linear search that returns the first participant with a matching Facebook id, or
			// null when nothing matches or the list has not been built yet.
			if (leaderboardParticipants[i].Player.Facebook.FacebookId.Equals(mPlayerFacebookID))
				return leaderboardParticipants[i];
		}
		return null;
	}

	public void updatePlayerRank()
	{
		if(leaderboardParticipants == null)
		{
			return;
		}

		// Update Player Score in Leaderboard
		for (int i = 0; i < leaderboardParticipants.Count; i++)
		{
			// Each local entry is replaced with a fresh one from the shared player, so the sort
			// uses current stats.
			if (leaderboardParticipants[i].IsLocal())
				leaderboardParticipants[i] = GameManager.localPlayer.getLocalParticipant();
			
		}
		
		// Force sort
		sortPlayers();
		
		// Update Rank
		for (int i = 0; i < leaderboardParticipants.Count; i++)
		{
			// Only the first local entry is ranked, and then the loop stops. The rank is
			// one-based, so index 2 gives rank 3. With a stored last rank of 3, landing at index 0
			// fires RANKING_FIRST; the next update at index 0 finds last rank 1 and fires nothing.
			if (leaderboardParticipants[i].IsLocal())
			{
				// Reaching the first place (not staying there) counts for the rankings achievement.
				if (i == 0 && mPlayerLastRank != 1)
					SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(brasatia.statistics.core.StatisticsEventType.RANKING_FIRST, 1);
				mPlayerLastRank = i + 1;
				PlayerPrefsStore.SetInt("PREF_PLAYER_LAST_RANK", playerLastRank);
				break;
			}
		}
	}
}
