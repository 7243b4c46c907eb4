/*
 * Coordinates the leaderboard screen's panels: ranking, common controls, message center and friend
 * invites. Each open method shows one view and hides the others, and an envelope sprite shows the
 * picto of the view not on screen. showInterface loads background and vanity textures, which
 * hideInterface unloads. It then calls initLeaderboardInterface, which resets the message center
 * badges and opens the ranking with the tournament timer reactivated.
 * switchMessageCenterLeaderboard flips between ranking and message center according to the message
 * center's tween direction.
 */
using brasatia.analytics;
using System;
using UnityEngine;

public class MLeaderboard : MInterface
{
	public MLeaderboardCommon interfaceCommon;
	public MLeaderboardMessageCenter interfaceMessageCenter;
	public MLeaderboardRanking interfaceRanking;
	public MLeaderboardInviteFriends interfaceInviteFriends;
	[SerializeField]
	private UISprite m_spriteEnvelope;

	public MLeaderboard()
	{
	}

	public override void showInterface()
	{
		SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.loadTextureRessourceArray(SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.wallBackground);
		SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.vanityAtlas.loadTexture();
		base.showInterface();
		ObjectHelper.SetActive(GameManager.CameraFollow.gameObject, false);
		// The ranking shows its loading state until the doors finish opening over 0.25 seconds,
		// while initLeaderboardInterface below runs at once without waiting for them.
		this.interfaceRanking.showLoading();
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.Doors.openDoors(0.25f, delegate
		{
			this.interfaceRanking.showRanking(true);
		});
		this.initLeaderboardInterface();
	}

	public override void hideInterface()
	{
		base.hideInterface();
		SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.unloadTextureRessourceArray(SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.wallBackground);
		SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.vanityAtlas.unloadTexture();
	}

	private void onBackButtonPressed()
	{
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showMenu(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceHome, true);
	}

	public void initLeaderboardInterface()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.FadeToMusic(SoundEventNames.MusicHome, AudioManager.AudioClipMode.LOOP, 0.7f, 0.5f);
		// Start is called directly so the badge and empty labels are hidden on every opening, not
		// only the first.
		this.interfaceMessageCenter.Start();
		// Passing true reactivates the tournament timer through MLeaderboardCommon.showTopTimer.
		this.openLeaderboard(true);
	}

	/// <summary>
	/// Facebook players get the friend list, but only once LeaderboardManager.leaderboardParticipants
	/// is set and no leaderboard request is running. Other players get only the share popup. The
	/// message center is hidden in every case.
	/// </summary>
	public void openInviteFriends()
	{
		if (GameManager.localPlayer.hasFacebookAccount())
		{
			if (SingletonMonoBehaviour<LeaderboardManager>.Instance.leaderboardParticipants != null && !LeaderboardManager.IsDoingLeaderboardRequest)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiShopHeroesUp, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
				SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiShopHeroesDown, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f, 0.5f);
				this.interfaceInviteFriends.showMenu();
				this.interfaceCommon.hideMenu();
				this.interfaceRanking.hideMenu();
			}
		}
		else
		{
			this.interfaceInviteFriends.showSharePopup();
		}
		this.interfaceMessageCenter.hideMenu();
	}

	public void closeInviteFriends()
	{
		// Reverse means the friend list is already hidden or closing, so sounds, analytics and
		// panel switches are not repeated.
		if (this.interfaceInviteFriends.FriendListDirection == AnimationOrTween.Direction.Reverse)
		{
			return;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiShopHeroesUp, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiShopHeroesDown, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f, 0.5f);
		SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.PAGE_VISITED, AnalyticsPages.RANKING);
		// True reactivates the timer, which openInviteFriends stopped through
		// interfaceCommon.hideMenu.
		this.interfaceCommon.showMenu(true);
		this.interfaceRanking.showRanking(false);
		this.interfaceMessageCenter.hideMenu();
		this.interfaceInviteFriends.hideMenu();
	}

	public void switchMessageCenterLeaderboard()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiShopHeroWindowUp, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiShopHeroWindowDown, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f, 0.5f);
		// Forward means the message center is shown or opening, so the press returns to the
		// ranking; Reverse opens the message center.
		if (this.interfaceMessageCenter.TweenDirection == AnimationOrTween.Direction.Forward)
		{
			// False leaves the timer as it is, since opening the message center keeps the common
			// controls and timer on screen.
			this.openLeaderboard(false);
		}
		else if (this.interfaceMessageCenter.TweenDirection == AnimationOrTween.Direction.Reverse)
		{
			this.openMessageCenter();
		}
	}

	private void openMessageCenter()
	{
		// The gift request starts before the panel slides in; the rows fill in when the response
		// arrives.
		this.interfaceMessageCenter.retrieveReceivedGifts();
		this.interfaceMessageCenter.showMenu();
		this.interfaceCommon.showMenu(false);
		this.interfaceRanking.hideMenu();
		this.interfaceInviteFriends.hideMenu();
		// While the inbox is open, the envelope shows a podium, as the same button now leads back
		// to the ranking.
		this.m_spriteEnvelope.spriteName = "common_picto_podium";
		this.m_spriteEnvelope.MakePixelPerfect();
	}

	private void openLeaderboard(bool iResetTimer)
	{
		SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.PAGE_VISITED, AnalyticsPages.RANKING);
		this.interfaceRanking.showRanking(false);
		this.interfaceCommon.showMenu(iResetTimer);
		this.interfaceMessageCenter.hideMenu();
		this.interfaceInviteFriends.hideMenu();
		// While the ranking is open, the envelope shows a letter for the inbox.
		this.m_spriteEnvelope.spriteName = "common_picto_letter";
		this.m_spriteEnvelope.MakePixelPerfect();
	}
}
