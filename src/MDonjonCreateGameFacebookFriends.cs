/*
 * Loads and shows a paged list of players for creating a challenge, taken from either the Facebook
 * Graph or the game server, depending on what startGettingFriends stored. resetUserInterface sends
 * the stored request only while no list is held. Both response overloads lead to one success path,
 * which parses the reply, drops Facebook friends already in a lobby challenge, sorts by first name
 * and draws the current page. The rows are rebuilt in the UITable on each page change, and a
 * navigation row is added when the list does not fit on one page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MDonjonCreateGameFacebookFriends : MInterface
{
	[SerializeField]
	private Transform m_friendsEmpty;
	[SerializeField]
	private Transform m_friendGameList;
	[SerializeField]
	private Transform m_friendsLoading;
	[SerializeField]
	private Transform m_friendsErrorLoading;
	[SerializeField]
	private UILabel m_labelErrorLoading;

	[SerializeField]
	private UIDraggablePanel m_draggablePanel;
	[SerializeField]
	private UITable m_tableFriendsList;
	[SerializeField]
	private Transform m_lobbyRow;

	[SerializeField]
	private Transform m_donjonNavigationButtonPrefab;

	private string m_URL;
	private Hashtable m_parameters;
	private bool m_isUsingFacebookGraph;
	private List<BrasaTiaPlayer> m_friends;
	/// <summary>
	/// Index of the first shown entry. The next and previous buttons move it by m_displayRangeStep,
	/// which is 40 entries per page.
	/// </summary>
	private int m_displayRangeBegin;
	private int m_displayRangeStep = 40;

	public void resetUserInterface()
	{
		showInterface();

		ObjectHelper.SetActive(m_friendsEmpty.gameObject, false);
		ObjectHelper.SetActive(m_friendsErrorLoading.gameObject, false);

		// A null or empty list counts as nothing loaded, so the loading view shows and the request
		// is sent. A list that is already held is only redrawn.
		if (m_friends == null || m_friends.Count == 0)
		{
			ObjectHelper.SetActive(m_friendsLoading.gameObject, true);
			ObjectHelper.SetActive(m_tableFriendsList.gameObject, false);

			clearFriendTable();				//clear the table in case the user comes back (we can switch from and to facebook or player view)

			// Nothing is requested until startGettingFriends has stored a URL.
			if (!string.IsNullOrEmpty(m_URL))
			{
				if (m_isUsingFacebookGraph)
				{
#pragma warning disable 618
					// The Graph path replies with a ServerResponse and the server path with a
					// JsonServerResult. The delegate type picks the matching
					// onDonjonPlayersReturned overload.
					ServerRequest.DoFacebookRequest(this, m_URL, m_parameters, new System.Action<ServerResponse>(onDonjonPlayersReturned));
#pragma warning restore 618
				}
				else
				{
					ServerRequest.DoServerRequest(this, m_URL, m_parameters, new System.Action<JsonServerResult>(onDonjonPlayersReturned));
				}
			}
		}
		else
		{
			ObjectHelper.SetActive(m_tableFriendsList.gameObject, true);
			ObjectHelper.SetActive(m_friendsLoading.gameObject, false);
			updateFriends();
		}
	}

	public void startGettingFriends(string iURL, Hashtable iParameters, bool iIsUsingFacebookGraph)
	{
		m_URL = iURL;
		m_parameters = iParameters;
		m_isUsingFacebookGraph = iIsUsingFacebookGraph;

		resetUserInterface();
	}

	private void clearFriendTable()
	{
		for (int i = 0; i < m_tableFriendsList.children.Count; ++i)
		{
			ObjectHelper.Destroy(m_tableFriendsList.children[i].gameObject);
		}

		m_tableFriendsList.Reposition();
	}

	public void clearDonjonChallengeList()
	{
		m_friends = null;
	}

	private void onNextButtonClicked()
	{
		m_displayRangeBegin += m_displayRangeStep;
		updateFriends();
	}

	private void onPreviousButtonClicked()
	{
		m_displayRangeBegin -= m_displayRangeStep;
		updateFriends();
	}

	private void onDonjonPlayersReturned(JsonServerResult iServerResult)
	{
		ObjectHelper.SetActive(m_friendsLoading.gameObject, false);
		if (iServerResult.HasError)
		{
			onErrorLoadingLobby(iServerResult.ErrorMessage);
			ErrorMessageManager.Instance.ReportErrorToBackOffice("request failed", iServerResult);
			return;
		}

		onDonjonPlayersReturnedSuccess(iServerResult.RawJson);
	}

	private void onDonjonPlayersReturned(ServerResponse iServerResult)
	{
		ObjectHelper.SetActive(m_friendsLoading.gameObject, false);
		if (iServerResult.IsError)
		{
			onErrorLoadingLobby(iServerResult.ErrorMessage);
			ErrorMessageManager.Instance.ReportErrorToBackOffice("request failed", iServerResult);
			return;
		}

		onDonjonPlayersReturnedSuccess(iServerResult.DecodedJson);
	}

	private void onDonjonPlayersReturnedSuccess(Dictionary<string, object> iDictionary)
	{
		PlayerListResponse donjonPlayers = null;
		if (m_isUsingFacebookGraph)
		{
			donjonPlayers = PlayerListResponse.ParseFriends(iDictionary);
			// Only Graph results are filtered. Each lobby challenge's opponent is looked up by
			// Facebook id and removed from the parsed players.
			removeLobbyChallengeFromPlayers(donjonPlayers);
		}
		else
		{
			donjonPlayers = PlayerListResponse.ParsePlayers(iDictionary);
		}

		m_friends = new List<BrasaTiaPlayer>();
		m_friends.AddRange(donjonPlayers.Players);

		// Orders the list by Facebook first name using string.CompareTo, a culture-aware
		// comparison.
		m_friends.Sort(compareFacebookProfileFirstName);
		updateFriends();
	}
	private static int compareFacebookProfileFirstName(BrasaTiaPlayer s1, BrasaTiaPlayer s2)
	{
		return s1.Facebook.FirstName.CompareTo(s2.Facebook.FirstName);
	}

	private void removeLobbyChallengeFromPlayers(PlayerListResponse iDonjonPlayers)
	{
		List<DonjonChallenge> lobbyChallenges = MenuInterfaceManager.Instance.menuInterfaceDonjon.donjonLobby.Challenges;
		foreach (DonjonChallenge challenge in lobbyChallenges)
		{
			// getPlayerInListFromID returns the first player with that Facebook id, or null, so
			// each challenge removes at most one entry.
			BrasaTiaPlayer player = getPlayerInListFromID(iDonjonPlayers, challenge.opponentInfo.Facebook.FacebookId);
			if (player != null)
			{
				iDonjonPlayers.Players.Remove(player);
			}
		}
	}

	private BrasaTiaPlayer getPlayerInListFromID(PlayerListResponse iDonjonPlayers, string iFacebookID)
	{
		foreach (BrasaTiaPlayer profile in iDonjonPlayers.Players)
		{
			if (profile.Facebook.FacebookId.Equals(iFacebookID))
			{
				return profile;
			}
		}

		return null;
	}

	private void updateFriends()
	{
		clearFriendTable();

		int min = m_displayRangeBegin;
		// max is capped at the list size. For example, with 95 players and a begin of 80, begin
		// plus 40 is 120, so max becomes 95 and rows 81 to 95 are drawn.
		int max = m_displayRangeBegin + m_displayRangeStep > m_friends.Count ? m_friends.Count : m_displayRangeBegin + m_displayRangeStep;

		if (m_friends != null && m_friends.Count > 0)
		{
			ObjectHelper.SetActive(m_friendGameList.gameObject, true);
			ObjectHelper.SetActive(m_tableFriendsList.gameObject, true);

			for (int i = min; i < max; ++i)
			{
				GameObject row = ObjectHelper.AddChild(m_tableFriendsList.gameObject, m_lobbyRow.gameObject);
				row.name = string.Format("Friend {0:00}", i + 1);

				MDonjonLobbyRow lobbyRow = row.GetComponent<MDonjonLobbyRow>();

				lobbyRow.initRowForFriend(m_friends[i], m_isUsingFacebookGraph);
			}

			// The navigation row appears whenever the page is not the whole list. Previous shows
			// only past the first page, and next only while more entries follow. With 95 entries
			// and a begin of 0, previous is hidden and next is shown.
			if (min != 0 || max != m_friends.Count)
			{
				GameObject buttonRow = ObjectHelper.AddChild(m_tableFriendsList.gameObject, m_donjonNavigationButtonPrefab.gameObject);
				MDonjonNavigationButton navigationButton = buttonRow.GetComponent<MDonjonNavigationButton>();
				ObjectHelper.SetActive(navigationButton.buttonPrevious.gameObject, m_displayRangeBegin > 0);
				ObjectHelper.SetActive(navigationButton.buttonNext.gameObject, m_displayRangeBegin + m_displayRangeStep < m_friends.Count);
			}
			m_tableFriendsList.Reposition();
			// The scroll position is reset at the end of the frame, after the rows added this
			// frame are laid out.
			StartCoroutine(waitAndResetDraggablePanel());
		}
		else
		{
			ObjectHelper.SetActive(m_friendsEmpty.gameObject, true);
		}
	}

	private IEnumerator waitAndResetDraggablePanel()
	{
		yield return new WaitForEndOfFrame();
		m_draggablePanel.ResetPosition();
	}

	private void onErrorLoadingLobby(string iErrorMessage)
	{
		ObjectHelper.SetActive(m_friendsErrorLoading.gameObject, true);
		// Errors on this path carry no code, so -1 is passed.
		m_labelErrorLoading.text = ErrorMessageManager.getDisplayableErrorMessage(iErrorMessage, -1);
	}

	private void onButtonRetryClicked()
	{
		// Retry reuses the stored request. A failure never fills the list, so resetUserInterface
		// sends the request again.
		startGettingFriends(m_URL, m_parameters, m_isUsingFacebookGraph);
	}
}
