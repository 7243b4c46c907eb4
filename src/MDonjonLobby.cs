/*
 * Shows the player's list of challenges fetched from DonjonGameServerProxy, in a loading, empty,
 * error or list state. Each fetch goes through showLoading, which clears the rows and disables the
 * refresh and create buttons. The listener callbacks then either show an error or sort the
 * challenges and rebuild the rows. Refresh is rate-limited: m_lastRefreshDateTime is stamped when
 * a fetch starts and when the list is drawn, and Update re-enables the button 30 seconds later.
 * Deleting a challenge reloads the list through a nested listener.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using brasatia.analytics;

public class MDonjonLobby : MInterface, GetChallengeListListener
{
	private const int ERROR_TOO_MANY_FACEBOOK_LINKED_ACCOUNT = 10;

	[SerializeField]
	private Transform m_lobbyEmpty;
	[SerializeField]
	private Transform m_lobbyGameList;
	[SerializeField]
	private Transform m_lobbyLoading;
	[SerializeField]
	private Transform m_lobbyErrorLoading;
	[SerializeField]
	private UILabel m_labelErrorLoading;

	[SerializeField]
	private UIImageButtonCustom m_buttonCreateGame;

	[SerializeField]
	private UIDraggablePanel m_draggablePanel;

	[SerializeField]
	private UITable m_tableLobbyList;
	[SerializeField]
	private Transform m_lobbyRow;

	/// <summary>
	/// Replaced by the list from each successful fetch. Other panels read it through Challenges, as
	/// the friend list does to drop opponents already challenged.
	/// </summary>
	private List<DonjonChallenge> m_donjonChallenges = new List<DonjonChallenge>();

	public List<DonjonChallenge> Challenges
	{
		get
		{
			return m_donjonChallenges;
		}
	}

	[SerializeField]
	private UIImageButtonCustom m_refreshButton;
	[SerializeField]
	private UILabel m_refreshLabel;
	private DateTime m_lastRefreshDateTime;

	private void Start()
	{
		// Once, when the component starts, clears pending Facebook app requests of the three
		// lobby-related kinds.
		AppRequestCleaner.RemoveAppRequests(this, new string[] {FacebookShare.RequestDonjonNudge, FacebookShare.RequestDonjonSendChallenge, FacebookShare.RequestInviteFriendDonjon});
	}

	public override void showInterface()
	{
		base.showInterface();
		showLobby();
		ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.PAGE_VISITED, AnalyticsPages.DONJON);
	}

	/// <summary>
	/// Shows the loading state without sending a fetch or the page-visit event.
	/// </summary>
	public void showInterfaceAndLoading()
	{
		base.showInterface();
		showLoading();
	}

	/// <summary>
	/// Activates the object with SetActiveSelf instead of base.showInterface. It also hides the
	/// refresh button, which returns only when activateRefreshButton runs.
	/// </summary>
	public void showEmptyLobby()
	{
		ObjectHelper.SetActiveSelf(gameObject, true);
		ObjectHelper.SetActive(m_lobbyEmpty.gameObject, true);
		ObjectHelper.SetActive(m_lobbyLoading.gameObject, false);
		ObjectHelper.SetActive(m_lobbyErrorLoading.gameObject, false);
		ObjectHelper.SetActive(m_lobbyGameList.gameObject, false);
		ObjectHelper.SetActive(m_refreshButton.gameObject, false);
		activateCreateGameButton();
	}

	private void showLobby()
	{
		showLoading();
		deactivateRefreshButton();
		// This stamp starts the 30-second wait before refresh is offered again.
		m_lastRefreshDateTime = DateTime.Now;
		DonjonGameServerProxy.Instance.getChallengeList(this);
	}

	private static readonly TimeSpan TIME_INTERVAL_BEFORE_ACTIVATE_REFRESH = TimeSpan.FromSeconds(30);
	private void Update()
	{
		// The button's enabled flag is the refresh state, so once the button is active, Update
		// does nothing more.
		if (m_refreshButton.enabled)
		{
			return;
		}

		// Zero ticks is the default DateTime, meaning no fetch has been stamped yet, so refresh
		// stays disabled until the first showLobby.
		if (m_lastRefreshDateTime.Ticks == 0)
		{
			return;
		}

		//allow refreshing again after TIME_INTERVAL_BEFORE_ACTIVATE_REFRESH secondes
		if ((DateTime.Now - m_lastRefreshDateTime) > TIME_INTERVAL_BEFORE_ACTIVATE_REFRESH)
		{
			activateRefreshButton();
		}
	}

	private void showLoading()
	{
		clearLobbyTable();
		ObjectHelper.SetActive(m_lobbyLoading.gameObject, true);
		ObjectHelper.SetActive(m_lobbyErrorLoading.gameObject, false);
		ObjectHelper.SetActive(m_lobbyEmpty.gameObject, false);
		ObjectHelper.SetActive(m_lobbyGameList.gameObject, false);
		deactivateRefreshButton();
		deactivateCreateGameButton();
	}

#region GetChallengeListListener
	public void onChallengeListError(string errorMessage, int errorCode)
	{
		// For this error code the message goes to the connection panel instead. The menu's
		// showLobby is called first, then the connection panel shows the text.
		if (errorCode == ERROR_TOO_MANY_FACEBOOK_LINKED_ACCOUNT)
		{
			MenuInterfaceManager.Instance.menuInterfaceDonjon.showLobby();
			MenuInterfaceManager.Instance.menuInterfaceDonjon.donjonConnexion.showError(ErrorMessageManager.getDisplayableErrorMessage(errorMessage, errorCode));
			return;
		}

		displayError(ErrorMessageManager.getDisplayableErrorMessage(errorMessage, errorCode));
	}

	private void displayError(string message)
	{
		hideLoading();

		ObjectHelper.SetActive(m_lobbyErrorLoading.gameObject, true);
		m_labelErrorLoading.text = message;
	}

	public void onChallengeListSuccess(List<DonjonChallenge> challenges)
	{
		//Check if received response after going back to MenuDonjon. This class and Donjon Lobby are still alive (since there is a singleton manager) but backed up, so the player request can get to it
		if (ObjectHelper.GetActive(gameObject) == false)
			return;

		hideLoading();

		// Holds the same list the proxy passed. updateLobby then sorts it in place.
		m_donjonChallenges = challenges;

		updateLobby();
		BadgeCounter.UpdateCountWaitingChallenges(m_donjonChallenges);
	}

#endregion GetChallengeListListener

	private void hideLoading()
	{
		ObjectHelper.SetActive(m_lobbyLoading.gameObject, false);
	}

	private void deactivateRefreshButton()
	{
		// Turning off the collider stops clicks, and the half alpha greys out both the button and
		// its label.
		m_refreshButton.collider.enabled = false;
		m_refreshButton.enabled = false;
		m_refreshButton.target.alpha = 0.5f;
		m_refreshLabel.alpha = 0.5f;
	}

	private void activateRefreshButton()
	{
		// Also shows the button again after showEmptyLobby has hidden it.
		ObjectHelper.SetActive(m_refreshButton.gameObject, true);
		m_refreshButton.collider.enabled = true;
		m_refreshButton.enabled = true;
		m_refreshButton.target.alpha = 1f;
		m_refreshLabel.alpha = 1f;
	}

	private void clearLobbyTable()
	{
		foreach (Transform child in m_tableLobbyList.children)
		{
			ObjectHelper.Destroy(child.gameObject);
		}

		// The table's list is cleared by hand: it still holds the destroyed rows until it gathers
		// its children again.
		m_tableLobbyList.children.Clear();
		// Asks the table to lay out again on its next update.
		m_tableLobbyList.repositionNow = true;
	}

	private void updateLobby()
	{
		// List.Sort is not stable, so challenges with equal priority can change order between
		// refreshes.
		m_donjonChallenges.Sort(donjonChallengeSorter);
		activateCreateGameButton();
		clearLobbyTable();

		if (m_donjonChallenges != null && m_donjonChallenges.Count > 0)
		{
			ObjectHelper.SetActive(m_lobbyGameList.gameObject, true);

			for (int i = 0; i < m_donjonChallenges.Count; ++i)
			{
				GameObject row = ObjectHelper.AddChild(m_tableLobbyList.gameObject, m_lobbyRow.gameObject);
				row.name = string.Format("Friend {0:00}", i + 1);

				MDonjonLobbyRow lobbyRow = row.GetComponent<MDonjonLobbyRow>();

				DonjonChallenge challenge = m_donjonChallenges[i];
				lobbyRow.initRowForChallenge(challenge.opponentInfo, challenge, this);
			}

			StartCoroutine(waitAndResetDraggablePanel());
		}
		else
		{
			ObjectHelper.SetActive(m_lobbyEmpty.gameObject, true);
		}

		// Stamped again after drawing, so the 30-second wait counts from when the list appeared.
		m_lastRefreshDateTime = DateTime.Now;
	}

	private IEnumerator waitAndResetDraggablePanel()
	{
		yield return new WaitForEndOfFrame();
		m_draggablePanel.ResetPosition();
		// Runs at the end of the frame, so the rows created this frame exist before the scroll and
		// layout are reset.
		m_tableLobbyList.Reposition();
	}

	private int donjonChallengeSorter(DonjonChallenge challenge1, DonjonChallenge challenge2)
	{
		// For example, an owned complete challenge scores 0 and an owned challenge in any other
		// state scores 1, so the complete one is listed first.
		return Comparer<int>.Default.Compare(getChallengeDisplayPriority(challenge1), getChallengeDisplayPriority(challenge2));
	}

	/// <summary>
	/// Priority 0 sorts first. With isOwner set, complete and not-executed challenges lead;
	/// without it, those waiting on the guest lead.
	/// </summary>
	private int getChallengeDisplayPriority(DonjonChallenge challenge1)
	{
		if (challenge1.isOwner)
		{
			return challenge1.state == DonjonChallenge.DonjonState.STATUS_COMPLETE || challenge1.state == DonjonChallenge.DonjonState.STATUS_NO_EXECUTION ? 0 : 1;
		}
		else
		{
			return challenge1.state == DonjonChallenge.DonjonState.STATUS_WAITING_GUEST_PLAYER ? 0 : 1;
		}
	}

#region callback
	/// <summary>
	/// Carries the delete result back into the lobby. A failure shows in the error view with code
	/// -1; success fetches the list again.
	/// </summary>
	private class DeleteRequestListener : BasicRequestListener
	{
		private MDonjonLobby _donjonLobby;

		public DeleteRequestListener(MDonjonLobby donjonLobby)
		{
			_donjonLobby = donjonLobby;
		}

#region Callback
		public void onError(string message)
		{
			_donjonLobby.displayError(ErrorMessageManager.getDisplayableErrorMessage(message, -1));
		}

		public void onSuccess()
		{
			_donjonLobby.refresh();
		}
#endregion Callback
	}

	public void deleteChallenge(DonjonChallenge mDonjonChallenge)
	{
		DonjonGameServerProxy.Instance.delete(mDonjonChallenge, new DeleteRequestListener(this));
		// showLoading runs right after the request is sent, so the list is cleared while the
		// delete is pending and redrawn by refresh on success.
		showLoading();
	}

	public void refresh()
	{
		// Unlike showLobby, sends the fetch without showing loading or stamping the refresh time.
		DonjonGameServerProxy.Instance.getChallengeList(this);
	}

#endregion callback

#region NGUI
	private void onButtonRetryClicked()
	{
		showLobby();
	}

	private void onButtonRefreshClicked()
	{
		//allow refreshing again after TIME_INTERVAL_BEFORE_ACTIVATE_REFRESH secondes
		if ((DateTime.Now - m_lastRefreshDateTime) > TIME_INTERVAL_BEFORE_ACTIVATE_REFRESH)
		{
			// Passes the same 30-second check that Update uses, so only a click made after the
			// wait starts a fetch.
			deactivateRefreshButton();
			showLobby();
		}
	}

	private void onCreateGameButtonClicked()
	{
		if (GameManager.localPlayer.hasFacebookLinkedAccount())
		{
			MenuInterfaceManager.Instance.menuInterfaceDonjon.showCreateGame();
		}
		else
		{
			// Without a linked account, the lobby hides itself and its create button and opens the
			// connection panel. A successful login there leads to game creation.
			ObjectHelper.SetActiveSelf(gameObject, false);
			ObjectHelper.SetActive(m_lobbyEmpty.gameObject, false);
			deactivateCreateGameButton();
			MenuInterfaceManager.Instance.menuInterfaceDonjon.donjonConnexion.showInterface();
		}
	}

	private void deactivateCreateGameButton()
	{
		m_buttonCreateGame.collider.enabled = false;
		m_buttonCreateGame.enabled = false;
		m_buttonCreateGame.target.alpha = 0.5f;
	}

	private void activateCreateGameButton()
	{
		m_buttonCreateGame.collider.enabled = true;
		m_buttonCreateGame.enabled = true;
		m_buttonCreateGame.target.alpha = 1f;
	}
#endregion NGUI

	public void sendGameServerNudge(DonjonChallenge challenge)
	{
		// The lobby itself is passed to the proxy as the listener for the nudge request.
		DonjonGameServerProxy.Instance.sendNudgeToChallengeOpponent(challenge, this);
	}
}
