/*
 * Runs the invite-friends panel. For Facebook players it fetches the friend list, drops friends
 * already identified as leaderboard participants, and shows the rest in pages of 40 rows with
 * initial-letter headers. Other players get only a share panel with mail, SMS and Twitter buttons.
 * showMenu starts the fetch after the friend list tween, onFriendListFinished stores the filtered
 * list, and generateInviteFriendTable builds the current page, which the next and previous buttons
 * move by one page size. A loading popup is shown before each build and hidden at its end.
 */
using brasatia.analytics;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MLeaderboardInviteFriends : MonoBehaviour
{
	public static MLeaderboardInviteFriendRow CurrentFriendInvitationSent;
	[SerializeField]
	private MLeaderboard m_interfaceLeaderboard;
	[SerializeField]
	private TweenPosition m_tweenPositionTopBar;
	[SerializeField]
	private TweenPosition m_tweenPositionShare;
	[SerializeField]
	private TweenPosition m_tweenPositionFriendList;
	[SerializeField]
	private UIImageButtonCustom m_closeImageButton;
	[SerializeField]
	private UIDraggablePanel m_draggablePanel;
	[SerializeField]
	private UITable m_inviteFriendTable;
	[SerializeField]
	private UILabel m_labelEmpty;
	[SerializeField]
	private Transform m_inviteFriendRowPrefab;
	[SerializeField]
	private Transform m_inviteFriendAlphabeticalRowPrefab;
	[SerializeField]
	private Transform m_inviteFriendNavigationButtonPrefab;
	/// <summary>
	/// Filtered friends awaiting an invitation; null until the first successful fetch, and cleared
	/// by the back button.
	/// </summary>
	private List<FacebookProfile> friendList;
	/// <summary>
	/// Index of the first friend on the current page; it moves in steps of pageSize starting from
	/// 0.
	/// </summary>
	private int pageStart;
	private int pageSize = 40;

	public AnimationOrTween.Direction FriendListDirection
	{
		get
		{
			return this.m_tweenPositionFriendList.direction;
		}
	}

	private void clearFriendTable()
	{
		// Destroy is deferred until after the current update, so childCount stays fixed through
		// the loop and every child is visited; repositionNow requests a fresh layout afterwards.
		this.m_inviteFriendTable.Reposition();
		for (int i = 0; i < this.m_inviteFriendTable.transform.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.m_inviteFriendTable.transform.GetChild(i).gameObject);
		}
		this.m_inviteFriendTable.repositionNow = true;
	}

	private void generateInviteFriendTable()
	{
		this.clearFriendTable();
		// An empty list shows the empty label and closes the popup; the loops below then add
		// nothing.
		if (this.friendList.Count == 0)
		{
			ObjectHelper.SetActive(this.m_labelEmpty.gameObject, true);
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.hidePopup();
		}
		List<string> initials = new List<string>();
		int rowStart = this.pageStart;
		// rowEnd is clamped to the list size: with 95 friends and pageStart 80, rows 80 to 94 are
		// built.
		int rowEnd = (this.pageStart + this.pageSize <= this.friendList.Count) ? (this.pageStart + this.pageSize) : this.friendList.Count;
		for (int i = rowStart; i < rowEnd; i++)
		{
			// Initials are collected in first-seen order with no duplicates, and each gets one
			// header row below.
			string initial = this.friendList[i].LastName.Substring(0, 1).ToUpper();
			GameObject rowObject = ObjectHelper.AddChild(this.m_inviteFriendTable.gameObject, this.m_inviteFriendRowPrefab.gameObject);
			rowObject.name = "Friend " + initial + " - " + this.friendList[i].FirstName;
			if (!initials.Contains(initial))
			{
				initials.Add(initial);
			}
			MLeaderboardInviteFriendRow friendRow = rowObject.GetComponent<MLeaderboardInviteFriendRow>();
			friendRow.initRow(this.friendList[i]);
			// Shading alternates by absolute index; because pageSize is even, each page starts on
			// the same shade.
			friendRow.initRowCartouche(i % 2 == 0);
		}
		for (int j = 0; j < initials.Count; j++)
		{
			GameObject headerObject = ObjectHelper.AddChild(this.m_inviteFriendTable.gameObject, this.m_inviteFriendAlphabeticalRowPrefab.gameObject);
			headerObject.name = "Friend " + initials[j];
			MLeaderboardInviteFriendAlphabeticalRow header = headerObject.GetComponent<MLeaderboardInviteFriendAlphabeticalRow>();
			header.initRow(initials[j]);
		}
		// Navigation is added only when the list spans more than one page. With 95 friends, page 0
		// shows Next only, page 40 shows both, and page 80 shows Previous only.
		if (rowStart != 0 || rowEnd != this.friendList.Count)
		{
			GameObject navigationObject = ObjectHelper.AddChild(this.m_inviteFriendTable.gameObject, this.m_inviteFriendNavigationButtonPrefab.gameObject);
			MLeaderboardNavigationButton navigationButton = navigationObject.GetComponent<MLeaderboardNavigationButton>();
			ObjectHelper.SetActive(navigationButton.buttonPrevious.gameObject, this.pageStart > 0);
			ObjectHelper.SetActive(navigationButton.buttonNext.gameObject, this.pageStart + this.pageSize < this.friendList.Count);
		}
		// The panel and table are reset at the end of the frame, once the destroyed rows are gone
		// and the new ones exist.
		base.StartCoroutine(this.waitAndResetDraggablePanel());
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.hidePopup();
	}

	private IEnumerator waitAndResetDraggablePanel()
	{
		yield return new WaitForEndOfFrame();
		this.m_draggablePanel.ResetPosition();
		this.m_inviteFriendTable.Reposition();
		yield break;
	}

	private void onNextButtonClicked()
	{
		this.pageStart += this.pageSize;
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("leaderboard.invite.loading", new object[0]), -1f);
		this.generateInviteFriendTable();
	}

	private void onPreviousButtonClicked()
	{
		this.pageStart -= this.pageSize;
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("leaderboard.invite.loading", new object[0]), -1f);
		this.generateInviteFriendTable();
	}

	public void showMenu()
	{
		this.m_tweenPositionTopBar.Play(true);
		this.m_tweenPositionShare.Play(true);
		this.m_tweenPositionFriendList.Play(true);
		// The close button appears only when the player has no Facebook account.
		ObjectHelper.SetActive(this.m_closeImageButton.gameObject, !GameManager.localPlayer.hasFacebookAccount());
		ObjectHelper.SetActive(this.m_labelEmpty.gameObject, false);
		if (GameManager.localPlayer.hasFacebookAccount())
		{
			this.pageStart = 0;
			// Each opening returns to the first page; generateInviteFriendTable hides this popup
			// once the page is built.
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("leaderboard.invite.loading", new object[0]), -1f);
			base.StartCoroutine(this.retrieveFriendList());
		}
		SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.PAGE_VISITED, AnalyticsPages.INVITE);
	}

	private IEnumerator retrieveFriendList()
	{
		// The request waits for the friend list tween's duration, so it starts after the panel has
		// slid in.
		yield return new WaitForSeconds(this.m_tweenPositionFriendList.duration);
		Hashtable parameters = new Hashtable();
		parameters.Add("access_token", Facebook.instance.accessToken);
		// Only ids and names are requested; the last name supplies each row's initial.
		parameters.Add("fields", "id,first_name,last_name");
		ServerRequest.DoFacebookRequest(this, "me/friends", parameters, new Action<ServerResponse>(this.onFriendListFinished));
		yield break;
	}

	private void onFriendListFinished(ServerResponse iServerResult)
	{
		// On error, the list and table are left as they were, and an error popup is shown for 3
		// seconds and reported.
		if (iServerResult.IsError)
		{
			Debug.Log("Error:" + iServerResult.ErrorMessage);
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("leaderboard.invite.loadingError", new object[0]) + ": " + iServerResult.ErrorMessage, 3f);
			SingletonMonoBehaviour<ErrorMessageManager>.Instance.ReportErrorToBackOffice("request failed", iServerResult);
			return;
		}
		List<FacebookProfile> friendsToInvite = new List<FacebookProfile>();
		List<FacebookProfile> friends = FacebookProfile.ParseList(iServerResult.DecodedJson);
		for (int i = 0; i < friends.Count; i++)
		{
			bool isIdentifiedParticipant = false;
			// A friend is dropped only when the first participant with the same Facebook id is
			// identified. Friends with no matching participant, or whose match is unidentified,
			// stay. openInviteFriends shows this panel only when leaderboardParticipants is set.
			for (int j = 0; j < SingletonMonoBehaviour<LeaderboardManager>.Instance.leaderboardParticipants.Count; j++)
			{
				if (SingletonMonoBehaviour<LeaderboardManager>.Instance.leaderboardParticipants[j].Player.Facebook.FacebookId.Equals(friends[i].FacebookId))
				{
					isIdentifiedParticipant = SingletonMonoBehaviour<LeaderboardManager>.Instance.leaderboardParticipants[j].IsIdentified();
					break;
				}
			}
			if (!isIdentifiedParticipant)
			{
				friendsToInvite.Add(friends[i]);
			}
		}
		this.friendList = friendsToInvite;
		this.generateInviteFriendTable();
	}

	public void hideMenu()
	{
		this.m_tweenPositionTopBar.Play(false);
		this.m_tweenPositionShare.Play(false);
		this.m_tweenPositionFriendList.Play(false);
	}

	public void showSharePopup()
	{
		// The offline sound plays only when the share panel is hidden or closing, so presses while
		// it is open stay silent.
		if (this.m_tweenPositionShare.direction == AnimationOrTween.Direction.Reverse)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiLeaderboardInviteOffline, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
		}
		this.m_tweenPositionShare.Play(true);
	}

	private void onBackButtonClicked()
	{
		// Table and list are cleared before closing, so the next opening starts from an empty
		// page.
		this.clearFriendTable();
		if (this.friendList != null)
		{
			this.friendList.Clear();
		}
		this.m_interfaceLeaderboard.closeInviteFriends();
	}

	private void onCloseButtonClicked()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiLeaderboardInviteOffline, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
		this.m_tweenPositionShare.Play(false);
	}

	private void onShareMailButtonClicked()
	{
		if (DialogUtility.canSendMailShare())
		{
			string subject = Localizer.Get("leaderboard.invite.shareMessage.mail.title", new object[0]);
			string bodyEquipment = Localizer.Get("leaderboard.invite.shareMessage.mail.body", new object[0]);
			bodyEquipment += " \n";
			bodyEquipment += "iOS: http://links.example/game-ios-mail";
			bodyEquipment += " \n";
			bodyEquipment += "Android: http://links.example/game-android-mail";
			DialogUtility.sendMailShare(string.Empty, subject, bodyEquipment, false);
		}
		else
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("leaderboard.invite.shareMessage.mailUnavailable", new object[0]));
		}
	}

	private void onShareSMSButtonClicked()
	{
		if (DialogUtility.canSendSMSShare())
		{
			string bodyEquipment = Localizer.Get("leaderboard.invite.shareMessage.sms.body", new object[0]);
			bodyEquipment += " \n";
			bodyEquipment += "iOS: http://links.example/game-ios-sms";
			bodyEquipment += " \n";
			bodyEquipment += "Android: http://links.example/game-android-sms";
			DialogUtility.sendSMSShare(bodyEquipment);
		}
		else
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("leaderboard.invite.shareMessage.smsUnavailable", new object[0]));
		}
	}

	private void onShareTwitterButtonClicked()
	{
		string urlWeb = "http://www.game-site.example/";
		string text = Localizer.Get("leaderboard.invite.shareMessage.twitterBody", new object[0]);
		if (TwitterShare.IsShareSupported() && TwitterShare.IsSharingAvailable())
		{
			TwitterShare.ShareWithImage(text, null, urlWeb);
		}
		else
		{
			// For the web fallback, only spaces and '#' are percent-encoded in the text, and the
			// site address is appended after an encoded space.
			text = text.Replace(" ", "%20");
			text = text.Replace("#", "%23");
			string nativeURL = "http://twitter.com/intent/tweet?text=" + text + "%20" + urlWeb;
			DialogUtility.openURL(nativeURL, false);
		}
	}
}
