/*
 * Builds one row of the friends leaderboard from a LocalPlayer and its rank, and handles the row's
 * gift and invite buttons. initRow must run first because every other method reads the participant
 * it stores. It destroys the widgets the row does not need, depending on whether the player is
 * identified, is the local player, and what rank they hold. Gift sending has a cooldown measured
 * from a timestamp kept in PlayerPrefsStore under the friend's Facebook id. Before opening a
 * Facebook dialog, the row stores itself in a static field of MLeaderboardRanking, and that
 * class's dialog callback later calls onGiftSent or onInvitationSent on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using brasatia.analytics;
using brasatia.statistics.core;
using UnityEngine;


public class MLeaderboardFriendRow : MonoBehaviour
{
	/// <summary>
	/// Gift cooldown in seconds for non-DEV builds: 14400 / 3600 = 4 hours.
	/// </summary>
	public const int			SEND_GIFT_SECONDS_TO_WAIT = 14400; // 4h
	
	// Interface
	[SerializeField] private UILabel				m_labelName;
	[SerializeField] private UILabel				m_labelScore;
	[SerializeField] private UILabel				m_labelInvite;
	[SerializeField] private UILabel				m_labelLevel;
	[SerializeField] private UILabel				m_labelRank;
	[SerializeField] private UISprite				m_spriteSpinner;
	[SerializeField] private UITexture				m_textureProfile;
	[SerializeField] private UISprite				m_spriteCartouchePair;
	[SerializeField] private UISprite				m_spriteCartoucheImpair;
	[SerializeField] private UISprite				m_spriteRank1;
	[SerializeField] private UISprite				m_spriteRank2;
	[SerializeField] private UISprite				m_spriteRank3;
	[SerializeField] private UISprite				m_spriteRankDefault;
	[SerializeField] private UILabel				m_labelWait;
	[SerializeField] private UILabel				m_labelTimeRemaining;
	[SerializeField] private UISprite				m_spriteGiftCheck;
	[SerializeField] private UISprite				m_spriteGift;
	[SerializeField] private UIImageButtonCustom	m_imageButtonSendGift;
	[SerializeField] private UILabel				m_labelBestScore;
	[SerializeField] private UILabel				m_labelRank1Count;
	[SerializeField] private UILabel				m_labelRank2Count;
	[SerializeField] private UILabel				m_labelRank3Count;
	[SerializeField] private UISprite				m_spriteFrameGold;
	[SerializeField] private UISprite				m_spriteFrameSilver;
	[SerializeField] private UISprite				m_spriteRunner;
	[SerializeField] private Transform				m_blason;
	[SerializeField] private Transform				m_buttonInviteFriend;
	[SerializeField] private Transform				m_buttonSendGift;
	[SerializeField] private TweenScale				m_tweenScaleDescription;
	
	// private components
	private bool				m_isWaiting;
	/// <summary>
	/// Set by initRow, and read by every gift, invite and score method, so those methods assume
	/// initRow has already run.
	/// </summary>
	private LocalPlayer			m_leaderboardParticipant;

	// Use this for initialization
	public void initRow(LocalPlayer iLeaderboardParticipant, int iRank)
	{
		m_leaderboardParticipant = iLeaderboardParticipant;

		// Only identified participants receive clicks on the row; unidentified rows also lose the
		// description tween below, which OnClick uses.
		collider.enabled = iLeaderboardParticipant.IsIdentified();
		if (iLeaderboardParticipant.IsIdentified())
		{
			GameObject.Destroy(m_buttonInviteFriend.gameObject);
			// Passing false sets the gift icon state without starting the countdown coroutine.
			updateSendGiftButton(false);
		}
		else
		{
			GameObject.Destroy(m_tweenScaleDescription.gameObject);
			GameObject.Destroy(m_blason.gameObject);
			GameObject.Destroy(m_buttonSendGift.gameObject);
		}

		// Medal widgets kept by rank: rank 1 keeps the gold frame and rank-1 sprite, 2 and 3 keep
		// the silver frame and their own sprite, and 4 or more keep the silver frame, the default
		// sprite and the rank number.
		if (iRank == 1)
		{
			GameObject.Destroy(m_spriteFrameSilver.gameObject);
		}

		if (iRank != 2)
		{
			GameObject.Destroy(m_spriteRank2.gameObject);
		}

		if (iRank != 3)
		{
			GameObject.Destroy(m_spriteRank3.gameObject);
		}

		if (iRank != 1)
		{
			GameObject.Destroy(m_spriteFrameGold.gameObject);
			GameObject.Destroy(m_spriteRank1.gameObject);
		}

		if (iRank <= 3)
		{
			GameObject.Destroy(m_spriteRankDefault.gameObject);
			GameObject.Destroy(m_labelRank.gameObject);
		}

		m_labelName.text = iLeaderboardParticipant.Player.Facebook.GetDisplayName();
		m_labelLevel.text = iLeaderboardParticipant.Stats.Level.ToString();
		// Unity's Destroy only takes effect at the end of the frame, so this still reaches a label
		// destroyed above for ranks 1 to 3.
		m_labelRank.text = iRank.ToString();
		m_labelBestScore.text = DiagnosticsHelper.FormatNumber(iLeaderboardParticipant.Stats.Highscore) + " M";
		m_labelRank1Count.text = "x" + iLeaderboardParticipant.Stats.MedalGoldCount;
        m_labelRank2Count.text = "x" + iLeaderboardParticipant.Stats.MedalSilverCount;
        m_labelRank3Count.text = "x" + iLeaderboardParticipant.Stats.MedalBronzeCount;
		if (iLeaderboardParticipant.IsIdentified())
		{
			GameObject.Destroy(m_labelInvite.gameObject);
			updateScoreLabel();
		}
		else
			GameObject.Destroy(m_labelScore.gameObject);

		MenuInterfaceManager.avatarCache.LoadWithSpinner(iLeaderboardParticipant.Player.Facebook.PictureUrl, m_textureProfile, m_spriteSpinner);

		if (iLeaderboardParticipant.IsLocal())
		{
			GameObject.Destroy(m_imageButtonSendGift.gameObject);
			GameObject.Destroy(m_buttonInviteFriend.gameObject);
		}
		// Vanity is used directly as a sprite name; an empty value removes the runner sprite.
		if (string.IsNullOrEmpty(iLeaderboardParticipant.Stats.Vanity))
		{
			GameObject.Destroy(m_spriteRunner.gameObject);
		}
		else
		{
			m_spriteRunner.spriteName = iLeaderboardParticipant.Stats.Vanity;
			m_spriteRunner.MakePixelPerfect();
		}

		// The description starts hidden and is shown only through OnClick.
		disableTweenScale();
	}

	public LocalPlayer LeaderboardParticipant
	{
		get { return m_leaderboardParticipant; }
		set { m_leaderboardParticipant = value; }
	}

	private void OnClick()
	{
		// This does not play the tween itself; it activates the object and picks the finish
		// behaviour from the tween's current direction.
		ObjectHelper.SetActive(m_tweenScaleDescription.gameObject, true);
		if (m_tweenScaleDescription.direction == AnimationOrTween.Direction.Forward)
		{
			m_tweenScaleDescription.eventReceiver = gameObject;
			// In the Forward case, the description object is deactivated again once the tween
			// finishes.
			m_tweenScaleDescription.callWhenFinished = "disableTweenScale";
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiItemDescriptionIn, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
		}
		else if (m_tweenScaleDescription.direction == AnimationOrTween.Direction.Reverse)
		{
			// In the Reverse case, the receiver is cleared so no finish callback fires and the
			// description stays active.
			m_tweenScaleDescription.eventReceiver = null;
			m_tweenScaleDescription.onFinished = null;
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiItemDescriptionOut, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
		}
	}

	private void disableTweenScale()
	{
		ObjectHelper.SetActive(m_tweenScaleDescription.gameObject, false);
	}

	private void updateSendGiftButton(bool iUpdateTimer)
	{
		// Runs only for identified friends other than the local player; all other rows have no
		// gift widgets to update.
		if (m_leaderboardParticipant.IsIdentified() && !m_leaderboardParticipant.IsLocal())
		{
			int lTimeElapsedToday = getTimeElapsedSinceSendingGift();
			int lSecondsToWait = getGiftDelay();
			// An elapsed time of 0 means no gift was ever recorded, because the stored timestamp
			// defaults to now. Example: elapsed 3600 with a delay of 14400 is cooldown, leaving
			// 10800 s, which displays as "03h00".
			if (lTimeElapsedToday == 0 || lTimeElapsedToday >= lSecondsToWait)
			{
				m_spriteGift.alpha = 1f;
				ObjectHelper.SetActive(m_spriteGift.gameObject, true);
				ObjectHelper.SetActive(m_spriteGiftCheck.gameObject, false);
				ObjectHelper.SetActive(m_labelTimeRemaining.gameObject, false);
				ObjectHelper.SetActive(m_labelWait.gameObject, false);
			}
			else
			{
				m_spriteGift.alpha = 0.5f;
				// In the cooldown state, the gift and check icons are swapped for the countdown
				// labels only when a timer was asked for.
				ObjectHelper.SetActive(m_spriteGift.gameObject, !iUpdateTimer);
				ObjectHelper.SetActive(m_spriteGiftCheck.gameObject, !iUpdateTimer);
				ObjectHelper.SetActive(m_labelTimeRemaining.gameObject, iUpdateTimer);
				ObjectHelper.SetActive(m_labelWait.gameObject, iUpdateTimer);

				if (iUpdateTimer)
				{
					int lSecondsRemaining = lSecondsToWait - lTimeElapsedToday;
					StartCoroutine(displayTimeRemaining(lSecondsRemaining));
				}
			}
		}
	}


	private static int getGiftDelay()
	{
		// DEV builds shorten the cooldown to 4 seconds.
		return (BuildInfo.Current.versionType == BuildInfo.VersionType.DEV ? 4 : SEND_GIFT_SECONDS_TO_WAIT);
	}


	/// <summary>
	/// Shows at most three one-second ticks and then restores the normal gift state. While it runs,
	/// m_isWaiting blocks new presses and the button's collider is off. Example: with 2 s remaining
	/// it shows "00:02" and "00:01", then ends as the value reaches 0.
	/// </summary>
	private IEnumerator displayTimeRemaining(int iTimeRemaining)
	{
		m_isWaiting = true;
		m_imageButtonSendGift.collider.enabled = false;
		int i = 0;
		while (i < 3)
		{
			if (iTimeRemaining > 0)
			{
				m_labelTimeRemaining.text = formatTime(iTimeRemaining);
				// Decrements a local copy and does not re-read the clock.
				iTimeRemaining--;
				++i;
				yield return new WaitForSeconds(1.0f);
			}
			else
				i = 3;
		}
		updateSendGiftButton(false);
		m_imageButtonSendGift.collider.enabled = true;

		m_isWaiting = false;
	}


	/// <summary>
	/// Gives "HHhMM" when there is at least an hour and "MM:SS" otherwise: 10800 gives "03h00" and
	/// 125 gives "02:05". TimeSpan.Hours drops whole days, so 90000 s gives "01h00".
	/// </summary>
	public static string formatTime(float iTime)
	{
		TimeSpan timeSpan = TimeSpan.FromSeconds(iTime);
		string timeString = string.Empty;
		if (timeSpan.Hours > 0)
		{
			timeString = string.Format("{0:00}", timeSpan.Hours) + "h" + string.Format("{0:00}", timeSpan.Minutes);
		}
		else
		{
			timeString = string.Format("{0:00}", timeSpan.Minutes) + ":" + string.Format("{0:00}", timeSpan.Seconds);
		}
		return timeString;
	}

	/// <summary>
	/// Alternating row backgrounds: exactly one of the two cartouche sprites is active.
	/// </summary>
	public void initRowCartouche(bool iIsPair)
	{
		ObjectHelper.SetActive(m_spriteCartouchePair.gameObject, iIsPair);
		ObjectHelper.SetActive(m_spriteCartoucheImpair.gameObject, !iIsPair);
	}

	private void onSendGiftButtonPressed()
	{
		if (m_isWaiting)
			return ;
		int lTimeElapsedToday = getTimeElapsedSinceSendingGift();
		// Send Gift
		if (lTimeElapsedToday == 0 || lTimeElapsedToday > getGiftDelay())
		{
			updateSendGiftButton(false);
			// Registered before the dialog opens so MLeaderboardRanking can match the completed
			// dialog's url to this row's Facebook id.
			MLeaderboardRanking.CurrentFriendGiftSent = this;
			FacebookShare.DialogSendAppRequestToFriend(m_leaderboardParticipant.Player.Facebook.FacebookId,
			                                             Localizer.Get("leaderboard.invite.sendGiftMessage.facebook"),
			                                             FacebookShare.RequestMisteryGift);
		}
		else
			updateSendGiftButton(true);
	}

	private void onInviteFriendButtonPressed()
	{
		MLeaderboardRanking.CurrentFriendInvitationSent = this;
		FacebookShare.DialogSendAppRequestToFriend(m_leaderboardParticipant.Player.Facebook.FacebookId, Localizer.Get("leaderboard.invite.inviteMessage"), FacebookShare.RequestInviteFriendLeaderboard);
	}
	
	public void onGiftSent()
	{
		// Also used as the push action name and as a suffix of the request key.
		string lMessage = "gift_received";

		System.Collections.Hashtable lArgs = new System.Collections.Hashtable();

		lArgs.Add("sid", GameManager.localPlayer.playerStatic.ServerId);
		lArgs.Add("rid", m_leaderboardParticipant.Player.ServerId);
		lArgs.Add("message", lMessage);
		lArgs.Add("action", "gift_received");
		// The key combines the receiver's server id with the message.
		lArgs.Add("key", m_leaderboardParticipant.Player.ServerId + lMessage);

		ServerRequest.DoServerRequest(this, "api/push/profile", lArgs, null);

		SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.GIFT_SENT, m_leaderboardParticipant.Player.ServerId);
		// Cleared so later dialog completions do not fire this row again.
		MLeaderboardRanking.CurrentFriendGiftSent = null;

		StartCoroutine(onGiftSendCoroutine());
	}

	public void onInvitationSent()
	{
		MLeaderboardRanking.CurrentFriendInvitationSent = null;
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("leaderboard.invite.invitationSent"));	
	}
	
	private IEnumerator onGiftSendCoroutine()
	{
		// This timestamp is what getTimeElapsedSinceSendingGift reads to start the cooldown.
		PlayerPrefsStore.SetInt("PREF_GIFT_SENT_" + m_leaderboardParticipant.Player.Facebook.FacebookId + "_LAST_TIME", DiagnosticsHelper.ConvertToTimestamp(DateTime.Now));
		SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.ITEM_GIFTED, 1);
		// The score label shows the "gift sent" text for two seconds and then goes back to the
		// score.
		LabelUtility.SetText(m_labelScore, Localizer.Get("leaderboard.invite.giftSent"), true);
		m_spriteGift.alpha = 0.5f;
		ObjectHelper.SetActive(m_spriteGift.gameObject, true);
		ObjectHelper.SetActive(m_spriteGiftCheck.gameObject, true);
		ObjectHelper.SetActive(m_labelTimeRemaining.gameObject, false);
		ObjectHelper.SetActive(m_labelWait.gameObject, false);
		
		yield return new WaitForSeconds(2.0f);
		
		updateScoreLabel();
	}
	
	private void updateScoreLabel()
	{
		// The ru_RU language gets a Cyrillic "М" suffix; all other languages get a Latin "M".
		m_labelScore.text = DiagnosticsHelper.FormatNumber(m_leaderboardParticipant.Stats.Score) + (Localization.Translations.CurrentLanguage.Equals("ru_RU") ? " М" : " M");
		m_labelScore.MakePixelPerfect();
	}

    private int getTimeElapsedSinceSendingGift()
    {
        int lGiverCurrentTimeStamp = DiagnosticsHelper.ConvertToTimestamp(DateTime.Now);
        // Falls back to the current timestamp when nothing is stored, so a friend who was never
        // gifted gives 0. A clock moved backwards gives a negative value, which counts as cooldown
        // with more than the full delay remaining.
        int lGiverLastTimeStampFromFront = PlayerPrefsStore.GetInt("PREF_GIFT_SENT_" + m_leaderboardParticipant.Player.Facebook.FacebookId + "_LAST_TIME", lGiverCurrentTimeStamp);
        int lGiverTimeElapsedSinceTimeStampFromFront = lGiverCurrentTimeStamp - lGiverLastTimeStampFromFront;
        return lGiverTimeElapsedSinceTimeStampFromFront;
    }
}
