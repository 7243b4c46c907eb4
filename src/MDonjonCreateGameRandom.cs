/*
 * Asks the game server for one random opponent and shows a searching, found or error state. A
 * found player's name and avatar are displayed and kept in currentRandomProfile, which the play
 * button hands to MDonjonCreateGame.CreateChallenge. The other-player and retry buttons both send
 * a new search. Showing the panel logs an analytics event and starts a search straight away.
 */
using UnityEngine;
using System.Collections;
using brasatia.analytics;

public class MDonjonCreateGameRandom : MInterface
{
	/// <summary>
	/// Local code for a successful reply that holds no player. In the error view it hides the retry
	/// button.
	/// </summary>
	private const int NO_PLAYER_FOUND_ERROR_CODE = -4;

	[SerializeField]
	private Transform m_searchingPlayer;
	[SerializeField]
	private Transform m_foundPlayer;
	[SerializeField]
	private Transform m_errorLoading;
	[SerializeField]
	private Transform m_buttonRetry;
	[SerializeField]
	private UILabel m_labelErrorLoading;
	[SerializeField]
	private UILabel m_labelPlayerFound;

	[SerializeField]
	private UISprite m_spriteSpinnerAvatar;
	[SerializeField]
	private UITexture m_texturePlayerFound;

	private BrasaTiaPlayer currentRandomProfile;

	public override void showInterface()
	{
		base.showInterface();
		ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.CREATE_CHALLENGE_METHOD, DonjonCreateChallengeSource.RANDOM);
		startSearchingPlayer();
	}

	private void startSearchingPlayer()
	{
		ObjectHelper.SetActive(m_searchingPlayer.gameObject, true);
		ObjectHelper.SetActive(m_foundPlayer.gameObject, false);
		ObjectHelper.SetActive(m_errorLoading.gameObject, false);

		Hashtable parameters = new Hashtable();
		parameters.Add("nid", GameManager.localPlayer.playerStatic.ServerId);
		parameters.Add("key", BuildInfo.Current.bundleIdentifier + GameManager.localPlayer.playerStatic.ServerId);
		ServerRequest.DoServerRequest(this, "api/get/donjon/randomplayer", parameters, new System.Action<JsonServerResult>(onDonjonRandomPlayerReturned));
	}

	private void onDonjonRandomPlayerReturned(JsonServerResult iServerResult)
	{
		if (iServerResult.HasError)
		{
			onErrorLoadingRandom(iServerResult.ErrorMessage, iServerResult.ErrorCode);
			ErrorMessageManager.Instance.ReportErrorToBackOffice("request failed", iServerResult);
			return;
		}

		// The found view is shown before parsing. A reply without a player then switches to the
		// error view below.
		ObjectHelper.SetActive(m_searchingPlayer.gameObject, false);
		ObjectHelper.SetActive(m_foundPlayer.gameObject, true);

		PlayerResponse profiles = PlayerResponse.Parse(iServerResult.RawJson);
		currentRandomProfile = profiles.Player;
		if (currentRandomProfile != null)
		{
			m_labelPlayerFound.text = currentRandomProfile.Facebook.GetFullName();

			// The avatar loads asynchronously into the texture, with the spinner sprite shown
			// while it loads.
			MenuInterfaceManager.avatarCache.LoadWithSpinner(currentRandomProfile.Facebook.PictureUrl, m_texturePlayerFound, m_spriteSpinnerAvatar);
		}
		else
		{
			// A reply without a player becomes the no-player error, reusing the reply's message
			// with the local code.
			onErrorLoadingRandom(iServerResult.ErrorMessage, NO_PLAYER_FOUND_ERROR_CODE);
		}
	}

	private void onErrorLoadingRandom(string iErrorMessage, int iErrorCode)
	{
		ObjectHelper.SetActive(m_errorLoading.gameObject, true);
		ObjectHelper.SetActive(m_searchingPlayer.gameObject, false);
		ObjectHelper.SetActive(m_foundPlayer.gameObject, false);
		if (iErrorCode == NO_PLAYER_FOUND_ERROR_CODE)
		{
			// Retry is hidden only in the no-player case. Other errors leave the retry button as
			// it was.
			ObjectHelper.SetActive(m_buttonRetry.gameObject, false);
		}

		m_labelErrorLoading.text = ErrorMessageManager.getDisplayableErrorMessage(iErrorMessage, iErrorCode);
	}

	private void onButtonRetryClicked()
	{
		// The error view is hidden before the new search. startSearchingPlayer also hides it and
		// shows the searching view.
		ObjectHelper.SetActive(m_errorLoading.gameObject, false);
		startSearchingPlayer();
	}

	private void onOtherPlayerButtonClicked()
	{
		onButtonRetryClicked();
	}

	private void onPlayButtonClicked()
	{
		// Challenges the profile stored by the most recent reply.
		MDonjonCreateGame.CreateChallenge(currentRandomProfile);
	}
}
