/*
 * Runs the friends ranking panel: the online panel when the local player has a server account, the
 * offline one otherwise. Leaderboard data is reused from LeaderboardManager while it is newer than
 * the cache validity window, and requested again otherwise. A Facebook login leads to fetching the
 * leaderboard or creating a server account first. While enabled, the panel listens to Facebook
 * dialog events and routes them to the rows waiting in its static fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using brasatia.analytics;
using brasatia.statistics.core;
using UnityEngine;


public class MLeaderboardRanking : MonoBehaviour, FBLoggerListener, AccountCreator.GameServerAccountCreatorListener
{
	/// <summary>
	/// Compared against now. Example: validity 300 s, last request at 1000, now 1200; 200 &lt; 300,
	/// so cached participants are reused.
	/// </summary>
	public static int						LastTimestampFrontRequest;
	/// <summary>
	/// Rows waiting for a Facebook dialog result, matched by Facebook id in
	/// facebookDialogCompletedWithUrl.
	/// </summary>
	public static MLeaderboardFriendRow		CurrentFriendGiftSent;
	public static MLeaderboardFriendRow		CurrentFriendInvitationSent;

	// Interface
	[SerializeField] private MLeaderboard	m_interfaceLeaderboard;

	[SerializeField] private TweenPosition	m_tweenPositionOffline;
	[SerializeField] private TweenPosition	m_tweenPositionOnline;

	[SerializeField] private UIDraggablePanel	m_draggablePanel;
	[SerializeField] private UITable		m_friendTable;
	[SerializeField] private Transform		m_friendRowPrefab;

	[SerializeField] private Transform		m_blocLoadingError;
	[SerializeField] private Transform		m_blocLoadingCurrent;
	[SerializeField] private UILabel		m_labelErrorMessage;
	
	
    // Use this for initialization
    private void Start()
    {
		// Remove invitation sent last time
		AppRequestCleaner.RemoveAppRequests(this, new string[]{ FacebookShare.RequestInviteFriendLeaderboard });
    }
	

	/// <summary>
	/// Rank is list position + 1, so the list must already be in rank order. Even indexes, starting
	/// with rank 1, get the pair cartouche, and rows are named "Friend 01", "Friend 02" and so on.
	/// </summary>
	private void generateFriendTable(List<LocalPlayer> iPlayerList)
	{
		// Add all friends to the table.
		for (int i = 0; i < iPlayerList.Count; ++i)
		{
			GameObject lFriend = ObjectHelper.AddChild(m_friendTable.gameObject, m_friendRowPrefab.gameObject);
			lFriend.name = string.Format("Friend {0:00}", i+1);
			// Every row's checkbox shares the table as its radio-button root.
			lFriend.GetComponent<UICheckboxCustom>().radioButtonRoot = m_friendTable.transform;
			MLeaderboardFriendRow lRow = lFriend.GetComponent<MLeaderboardFriendRow>();
			lRow.initRow(iPlayerList[i], i + 1);
			lRow.initRowCartouche(i % 2 == 0);
		}

		StartCoroutine(waitAndResetDraggablePanel());
		m_interfaceLeaderboard.interfaceCommon.showTopTimer(true);
		m_interfaceLeaderboard.interfaceInviteFriends.hideMenu();
	}

	/// <summary>
	/// Deferred so the rows added or destroyed this frame are in place before the panel and table
	/// are laid out again.
	/// </summary>
	private IEnumerator waitAndResetDraggablePanel()
	{
		// Wait next frame to reset draggable panel.
		yield return new WaitForEndOfFrame();
		m_draggablePanel.ResetPosition();
		m_friendTable.Reposition();
	}

	public void showRanking(bool iUpdateFriendTable)
	{
		if (GameManager.localPlayer.hasServerAccount())
		{
			m_tweenPositionOnline.Play(true);
			m_tweenPositionOffline.Play(false);
			// Update friend table only at first initialisation (if iUpdateFriendTable true), or when authenticated after game over.
			if (iUpdateFriendTable)
			{
				// Same cache check as getLeaderboard, but it skips the publish-permission prompt.
				if (DiagnosticsHelper.ConvertToTimestamp(DateTime.Now) - LastTimestampFrontRequest < SingletonMonoBehaviour<LeaderboardManager>.Instance.classementCacheValidityInSecond)
				{
					updateFriendTable();
				}
				else
				{
					getLeaderboard();
				}
			}
		}
		else
		{
			m_tweenPositionOnline.Play(false);
			m_tweenPositionOffline.Play(true);
		}
	}

	public void showLoading()
	{
		clearFriendTable();
		m_tweenPositionOnline.Play(true);
		m_tweenPositionOffline.Play(false);
		ObjectHelper.SetActive(m_blocLoadingError.gameObject, false);
		ObjectHelper.SetActive(m_blocLoadingCurrent.gameObject, true);
	}
	
	public void handleServerError(string errorMessage, int errorCode)
	{
		showError(ErrorMessageManager.getDisplayableErrorMessage(errorMessage, errorCode));
	}

	public void showError(string errorMessage)
	{
		m_interfaceLeaderboard.interfaceCommon.showTopBestScore();
		clearFriendTable();
		m_tweenPositionOnline.Play(true);
		m_tweenPositionOffline.Play(false);
		ObjectHelper.SetActive(m_blocLoadingError.gameObject, true);
		ObjectHelper.SetActive(m_blocLoadingCurrent.gameObject, false);
		m_labelErrorMessage.text = errorMessage;
	}

	private void onButtonRetryClicked()
	{
		onFacebookLoginClicked();
	}

	private void clearFriendTable()
	{
		// Destroying each entry of children only removes it at the end of the frame; repositionNow
		// makes the table lay itself out again afterwards.
		m_friendTable.Reposition();
		// Remove old children
		for (int i = 0; i < m_friendTable.children.Count; ++i)
			GameObject.Destroy(m_friendTable.children[i].gameObject);
		m_friendTable.repositionNow = true;
	}

	public void updateFriendTable()
	{
		// Does nothing while the panel is inactive.
		if (!ObjectHelper.GetActive(gameObject))
			return;
		// Update infos
		ObjectHelper.SetActive(m_blocLoadingError.gameObject, false);
		ObjectHelper.SetActive(m_blocLoadingCurrent.gameObject, false);
		m_interfaceLeaderboard.interfaceCommon.showMenu(true);

		clearFriendTable();

		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.menuInterfaceGameOverTournamentEnd.checkAndDisplayLastTournamentRank();

		// Ranks are updated before leaderboardParticipants is read to build the table.
		SingletonMonoBehaviour<LeaderboardManager>.Instance.updatePlayerRank();
		// Generate friends table
		generateFriendTable(SingletonMonoBehaviour<LeaderboardManager>.Instance.leaderboardParticipants);
	}

	public void hideMenu()
	{
		m_tweenPositionOffline.Play(false);
		m_tweenPositionOnline.Play(false);
	}
	
	/// <summary>
	/// Also used by the retry button, so a retry always restarts the whole Facebook login flow.
	/// </summary>
	private void onFacebookLoginClicked()
	{
		FacebookLoginFlow fbLogger = new FacebookLoginFlow(this, this);
		fbLogger.Login();
	}
	
	public void onFBLoginError (string errorMessage)
	{
		showError(ErrorMessageManager.getDisplayableErrorMessage(errorMessage, -1));
	}
	
	public void onFBLoginCancelled ()
	{
		if (FacebookDialogs.IsUsingNativeFacebookiOS6())
			showError(Localizer.Get("facebook.canceled.native.ios"));
		else
			showError(Localizer.Get("facebook.canceled"));
	}

	public void onLoggedInFB()
	{
		// Without a server account, one is created first and its result goes to LeaderboardManager
		// through onServerAccountCreated.
		if (GameManager.localPlayer.hasServerAccount())
			getLeaderboard();
		else
			new AccountCreator(this, "api/create/profile/leaderboard", this).CreateAccount();
	}
	
	public void onServerAccountCreationFailed(string message, int errorCode)
	{
		showError(ErrorMessageManager.getDisplayableErrorMessage(message, errorCode));
	}
	
	public void onServerAccountCreated(JsonServerResult iServerResult)
	{
		// AccountCreator has already stored the server id, so later showRanking calls take the
		// online branch.
		SingletonMonoBehaviour<LeaderboardManager>.Instance.onRequestGetLeaderboardFinished(iServerResult);
	}

	public void getLeaderboard()
	{
		reauthorizeWithPublishPermissionsAfterAmountOfRun();
		if (DiagnosticsHelper.ConvertToTimestamp(DateTime.Now) - LastTimestampFrontRequest < SingletonMonoBehaviour<LeaderboardManager>.Instance.classementCacheValidityInSecond)
		{
			updateFriendTable();
			return ;
		}
		else
		{
			showLoading();
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.menuInterfaceGameOverTournamentEnd.checkAndDisplayLastTournamentRank();
			// Skips the request if one is already in flight.
			if (!LeaderboardManager.IsDoingLeaderboardRequest)
				SingletonMonoBehaviour<LeaderboardManager>.Instance.callGetLeaderboard(false);
		}
	}


	private void reauthorizeWithPublishPermissionsAfterAmountOfRun()
	{
		// Counts calls while the session is valid and publish_actions is missing. It prompts when
		// the stored count is 3 or a nonzero multiple of 30, that is on the 4th, 31st and 61st
		// such call.
		if (!FacebookDialogs.HasUserAllowedPermission("publish_actions") && FacebookDialogs.IsSessionValid())
		{
			string key = "PREF_PROPOSE_PUBLISH_PERMISSION";
	        int botInc = PlayerPrefsStore.GetInt(key, 0);
			if (botInc == 3 || ((botInc % 30) == 0 && botInc != 0))
			{
				FacebookDialogs.ReauthorizeWithWritePermissions();
			}
			PlayerPrefsStore.SetInt(key, botInc + 1);
		}
	}

	


	void OnEnable()
	{
		// Subscribed only while enabled, and paired with the removal in OnDisable so a disabled
		// panel gets no dialog events.
		FacebookManager.dialogCompletedWithUrlEvent += facebookDialogCompletedWithUrl;
		FacebookManager.dialogFailedEvent += facebookDialogFailed;
	}


	void OnDisable()
	{
		FacebookManager.dialogCompletedWithUrlEvent -= facebookDialogCompletedWithUrl;
		FacebookManager.dialogFailedEvent -= facebookDialogFailed;
	}


	void facebookDialogCompletedWithUrl(string url)
	{
		// Each of the three pending rows is checked separately by whether its Facebook id appears
		// in the url, so one url can complete more than one of them.
		if (CurrentFriendGiftSent != null && url.Contains(CurrentFriendGiftSent.LeaderboardParticipant.Player.Facebook.FacebookId))
			CurrentFriendGiftSent.onGiftSent();
		if (CurrentFriendInvitationSent != null && url.Contains(CurrentFriendInvitationSent.LeaderboardParticipant.Player.Facebook.FacebookId))
			CurrentFriendInvitationSent.onInvitationSent();
		if (MLeaderboardInviteFriends.CurrentFriendInvitationSent != null && url.Contains(MLeaderboardInviteFriends.CurrentFriendInvitationSent.FacebookProfile.FacebookId))
			MLeaderboardInviteFriends.CurrentFriendInvitationSent.onInvitationSent();
		Debug.Log("facebookDialogCompletedWithUrl: " + url);
	}


	void facebookDialogFailed(P31Error error)
	{
		// The pending-row static fields are left as they are on failure.
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("common.error.occured") + "\n" + error);
		Debug.Log("facebookDialogFailed: " + error);
	}
}
