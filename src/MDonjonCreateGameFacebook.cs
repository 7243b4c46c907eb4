/*
 * Switches between two list panels, Facebook friends and game players, each an
 * MDonjonCreateGameFacebookFriends instance given a different request. The checkbox callbacks
 * start the request for the selected list, slide both panels with their tweens and send an
 * analytics event naming the source. firstSwitch keeps the slide sounds silent on the first switch
 * after the panel opens.
 */
using UnityEngine;
using System.Collections;
using brasatia.analytics;

public class MDonjonCreateGameFacebook : MInterface
{
	[SerializeField]
	private MDonjonCreateGameFacebookFriends m_facebookFriends;
	[SerializeField]
	private MDonjonCreateGameFacebookFriends m_facebookPlayers;

	[SerializeField]
	private TweenPosition m_tweenPositionFriends;
	[SerializeField]
	private TweenPosition m_tweenPositionPlayers;

	[SerializeField]
	private UICheckboxCustom m_checkBoxFriends;
	[SerializeField]
	private UICheckboxCustom m_checkBoxPlayers;

	/// <summary>
	/// Reset to true on each showInterface, so the first selection after opening plays no sound.
	/// </summary>
	private bool firstSwitch = true;
	public override void showInterface()
	{
		base.showInterface();

		firstSwitch = true;

		// Only the list whose checkbox is checked is reset. The other list keeps its loaded data
		// until clearFriendsAndPlayersArrays drops it.
		if (m_checkBoxFriends.isChecked)
		{
			ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.CREATE_CHALLENGE_METHOD, DonjonCreateChallengeSource.FACEBOOK);
			m_facebookFriends.resetUserInterface();
		}

		if (m_checkBoxPlayers.isChecked)
		{
			ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.CREATE_CHALLENGE_METHOD, DonjonCreateChallengeSource.PLAYER);
			m_facebookPlayers.resetUserInterface();
		}
	}

	/// <summary>
	/// Dropping both lists makes the next resetUserInterface on each panel send its request again
	/// instead of redrawing the old results.
	/// </summary>
	public void clearFriendsAndPlayersArrays()
	{
		m_facebookFriends.clearDonjonChallengeList();
		m_facebookPlayers.clearDonjonChallengeList();
	}

	private void onPlayersButtonClicked(bool iState)
	{
		if (iState)
		{
			ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.CREATE_CHALLENGE_METHOD, DonjonCreateChallengeSource.PLAYER);

			Hashtable parameters = new Hashtable();
			parameters.Add("nid", GameManager.localPlayer.playerStatic.ServerId);
			parameters.Add("f_accesstoken", Facebook.instance.accessToken);
			parameters.Add("key", BuildInfo.Current.bundleIdentifier.ToUpper() + BuildInfo.Current.versionCode);
			// The player list comes from the game server, so false is passed and the panel routes
			// the request through DoServerRequest.
			m_facebookPlayers.startGettingFriends("api/get/donjon/players", parameters, false);
			// With iState true, the player tweens play forward here, while the friends handler
			// plays both with !iState. The panels therefore slide one way for players and back for
			// friends.
			m_tweenPositionPlayers.Play(iState);
			m_tweenPositionFriends.Play(iState);

			if (!firstSwitch)
			{
				AudioManager.Instance.Play(SoundEventNames.UiShopInventoryUp, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f, 0f);
				AudioManager.Instance.Play(SoundEventNames.UiShopInventoryDown, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f, 0.6f);
			}

			firstSwitch = false;
		}
	}

	private void onFriendsButtonClicked(bool iState)
	{
		if (iState)
		{
			ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.CREATE_CHALLENGE_METHOD, DonjonCreateChallengeSource.FACEBOOK);

			Hashtable parameters = new Hashtable();
			parameters.Add("access_token", Facebook.instance.accessToken);
			parameters.Add("fields", "id,first_name,last_name");
			// The friend list is a Facebook Graph query, hence the access token, the requested
			// name fields and true for the Graph path.
			m_facebookFriends.startGettingFriends("me/friends", parameters, true);
			m_tweenPositionFriends.Play(!iState);
			m_tweenPositionPlayers.Play(!iState);

			if (!firstSwitch)
			{
				AudioManager.Instance.Play(SoundEventNames.UiShopInventoryUp, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f, 0f);
				AudioManager.Instance.Play(SoundEventNames.UiShopInventoryDown, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f, 0.6f);
			}

			firstSwitch = false;
		}
	}
}
