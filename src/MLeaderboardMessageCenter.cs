/*
 * Shows the gift inbox. For Facebook players, retrieveReceivedGifts requests app requests and
 * keeps those of the mystery gift kind. It then builds one row per request whose sender is an
 * identified leaderboard participant. Given a list, updateMessageTable rebuilds the rows. Given
 * null, it only refreshes the title, empty label and notification badge from the current rows, as
 * removeMessageFromList does after a row is removed. The panel slides with a TweenPosition whose
 * direction MLeaderboard reads to choose the next view.
 */
using brasatia.analytics;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MLeaderboardMessageCenter : MonoBehaviour
{
	[SerializeField]
	private MLeaderboard m_interfaceLeaderboard;
	[SerializeField]
	private UIDraggablePanel m_draggablePanel;
	[SerializeField]
	private UITable m_messageTable;
	[SerializeField]
	private Transform m_messageRowPrefab;
	[SerializeField]
	private UILabel m_labelTitle;
	[SerializeField]
	private UISprite m_spriteNotificationCount;
	[SerializeField]
	private UILabel m_labelNotificationCount;
	[SerializeField]
	private UILabel m_labelNoMessages;
	/// <summary>
	/// Found in Awake; TweenDirection, showMenu and hideMenu all rely on it, so Awake must have run
	/// first.
	/// </summary>
	private TweenPosition tweenPosition;
	/// <summary>
	/// Rows now in the table; their count drives the title and the notification badge.
	/// </summary>
	private List<MLeaderboardMessageRow> messageRows;

	public AnimationOrTween.Direction TweenDirection
	{
		get
		{
			return this.tweenPosition.direction;
		}
	}

	private void Awake()
	{
		this.tweenPosition = base.GetComponent<TweenPosition>();
		this.messageRows = new List<MLeaderboardMessageRow>();
		this.m_labelTitle.text = Localizer.Get("leaderboard.message.gift.none", new object[0]);
	}

	public void removeMessageFromList(MLeaderboardMessageRow iMessageRow)
	{
		// The row leaves the list before the null update, so the title and badge drop by one
		// without rebuilding the table.
		this.messageRows.Remove(iMessageRow);
		ObjectHelper.Destroy(iMessageRow.gameObject);
		this.updateMessageTable(null);
	}

	/// <summary>
	/// Public because MLeaderboard calls it on every leaderboard opening to hide the badge and
	/// empty label until gifts load.
	/// </summary>
	public void Start()
	{
		ObjectHelper.SetActive(this.m_spriteNotificationCount.gameObject, false);
		ObjectHelper.SetActive(this.m_labelNotificationCount.gameObject, false);
		ObjectHelper.SetActive(this.m_labelNoMessages.gameObject, false);
	}

	private void clearMessageTable()
	{
		this.m_messageTable.Reposition();
		for (int i = 0; i < this.m_messageTable.children.Count; i++)
		{
			UnityEngine.Object.Destroy(this.m_messageTable.children[i].gameObject);
		}
		this.m_messageTable.repositionNow = true;
		// messageRows is emptied along with the table, so counts start from zero on a rebuild.
		this.messageRows.Clear();
	}

	private void updateMessageTable(List<FacebookAppRequest> iMessageList)
	{
		if (iMessageList != null)
		{
			this.clearMessageTable();
			for (int i = 0; i < iMessageList.Count; i++)
			{
				LocalPlayer participantFromFacebookID = SingletonMonoBehaviour<LeaderboardManager>.Instance.getParticipantFromFacebookID(iMessageList[i].FromFacebookId);
				// Requests whose sender is unknown or unidentified get no row. Row names keep the
				// request's position, so numbering can skip, as in Message 1 then Message 3.
				if (participantFromFacebookID != null && participantFromFacebookID.IsIdentified())
				{
					GameObject gameObject = ObjectHelper.AddChild(this.m_messageTable.gameObject, this.m_messageRowPrefab.gameObject);
					gameObject.name = "Message " + (i + 1);
					MLeaderboardMessageRow component = gameObject.GetComponent<MLeaderboardMessageRow>();
					component.initRow(this, participantFromFacebookID, iMessageList[i]);
					this.messageRows.Add(component);
				}
			}
		}
		if (this.messageRows.Count == 0)
		{
			ObjectHelper.SetActive(this.m_labelNoMessages.gameObject, true);
			this.m_labelTitle.text = Localizer.Get("leaderboard.message.gift.none", new object[0]);
		}
		else
		{
			ObjectHelper.SetActive(this.m_labelNoMessages.gameObject, false);
			// Title wording: 0 rows gives "none", 1 gives "one", and more gives "several" with the
			// count filled in.
			if (this.messageRows.Count > 1)
			{
				this.m_labelTitle.text = Localizer.Get("leaderboard.message.gift.several", new object[] { this.messageRows.Count });
			}
			else
			{
				this.m_labelTitle.text = Localizer.Get("leaderboard.message.gift.one", new object[0]);
			}
		}
		this.updateNotificationCount();
		base.StartCoroutine(this.waitAndResetDraggablePanel());
	}

	private IEnumerator waitAndResetDraggablePanel()
	{
		yield return new WaitForEndOfFrame();
		this.m_draggablePanel.ResetPosition();
		this.m_messageTable.Reposition();
		yield break;
	}

	public void updateNotificationCount()
	{
		// The badge shows only for a nonzero count, though the label text is set to the count
		// either way.
		ObjectHelper.SetActive(this.m_spriteNotificationCount.gameObject, this.messageRows.Count != 0);
		ObjectHelper.SetActive(this.m_labelNotificationCount.gameObject, this.messageRows.Count != 0);
		this.m_labelNotificationCount.text = this.messageRows.Count.ToString();
	}

	public void retrieveReceivedGifts()
	{
		// Gifts are fetched only for Facebook players. Otherwise the inbox keeps its previous
		// content.
		if (!GameManager.localPlayer.hasFacebookAccount())
		{
			return;
		}
		Hashtable hashtable = new Hashtable();
		hashtable.Add("access_token", Facebook.instance.accessToken);
		ServerRequest.DoFacebookRequest(this, GameManager.localPlayer.playerStatic.Facebook.FacebookId + "/apprequests", hashtable, new Action<ServerResponse>(this.onGiftAppRequestFinished));
	}

	private void onGiftAppRequestFinished(ServerResponse iServerResult)
	{
		// On error, the table keeps its previous rows and BadgeCounter is not updated.
		if (iServerResult.IsError)
		{
			Debug.Log("Error getting gifts with app request:" + iServerResult.ErrorMessage);
			SingletonMonoBehaviour<ErrorMessageManager>.Instance.ReportErrorToBackOffice("error getting gifts", iServerResult);
			return;
		}
		List<FacebookAppRequest> list = FacebookAppRequest.ParseRequests(iServerResult.DecodedJson, FacebookShare.RequestMisteryGift);
		this.updateMessageTable(list);
		// BadgeCounter gets the whole parsed list, including requests whose sender got no row.
		BadgeCounter.UpdateCountWaitingGifts(list);
	}

	public void showMenu()
	{
		this.tweenPosition.Play(true);
		SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.PAGE_VISITED, AnalyticsPages.GIFTS);
	}

	public void hideMenu()
	{
		this.tweenPosition.Play(false);
	}
}
