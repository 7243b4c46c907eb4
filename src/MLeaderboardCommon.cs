/*
 * Drives the controls shared by the leaderboard views: player level and best score, a
 * shop-availability badge, the game-service button, and a top area showing either the tournament
 * timer or the best score. showMenu fills these in and slides them in. hideMenu stops the timer
 * and slides all three tween groups out. Button handlers forward to MLeaderboard or to
 * application-wide managers.
 */
using brasatia.analytics;
using UnityEngine;

public class MLeaderboardCommon : MonoBehaviour
{
	[SerializeField]
	private MLeaderboard m_interfaceLeaderboard;
	[SerializeField]
	private LeaderboardTimer m_leaderboardTimer;
	[SerializeField]
	private TweenPosition m_tweenPositionBestScore;
	[SerializeField]
	private TweenPosition m_tweenPositionRightControls;
	[SerializeField]
	private TweenPosition m_tweenPositionTimer;
	[SerializeField]
	private UISprite m_spritePictoAvailable;
	[SerializeField]
	private UILabel m_labelLevel;
	[SerializeField]
	private UILabel m_labelBestScore;
	[SerializeField]
	private GameObject m_gameCenterPanel;
	[SerializeField]
	private UISprite m_gameCenterIcon;
	[SerializeField]
	private GameObject m_noGameCenterPanel;

	public MLeaderboardCommon()
	{
	}

	public void showMenu(bool iResetTimer)
	{
		this.m_labelLevel.text = GameManager.localPlayer.playerStat.Level.ToString();
		this.m_labelBestScore.text = GameManager.localPlayer.playerStat.Highscore.ToString();
		this.m_tweenPositionRightControls.Play(true);
		this.updateAvailablePicto();
		// With the game service enabled, the no-service panel is deactivated, otherwise the
		// service panel is; on Android the icon is picked by GCManager.IsAmazonGameCircle.
		if (GCManager.isEnabled())
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				if (GCManager.IsAmazonGameCircle)
				{
					this.m_gameCenterIcon.spriteName = "common_picto_game_circle";
				}
				else
				{
					this.m_gameCenterIcon.spriteName = "common_picto_google_game";
				}
				this.m_gameCenterIcon.MakePixelPerfect();
			}
			ObjectHelper.SetActive(this.m_noGameCenterPanel.gameObject, false);
		}
		else
		{
			ObjectHelper.SetActive(this.m_gameCenterPanel.gameObject, false);
		}
		// Facebook players get the tournament timer at the top; others get their best score
		// instead.
		if (GameManager.localPlayer.hasFacebookAccount())
		{
			this.showTopTimer(iResetTimer);
		}
		else
		{
			this.showTopBestScore();
		}
	}

	public void hideMenu()
	{
		this.m_leaderboardTimer.stopTimer();
		this.m_tweenPositionBestScore.Play(false);
		this.m_tweenPositionRightControls.Play(false);
		this.m_tweenPositionTimer.Play(false);
	}

	public void showTopTimer(bool iResetTimer)
	{
		// The timer is reactivated only when asked; with false it keeps whatever state it had,
		// while the timer area still slides in.
		if (iResetTimer)
		{
			this.m_leaderboardTimer.activeTimer();
		}
		this.m_tweenPositionTimer.Play(true);
		this.m_tweenPositionBestScore.Play(false);
	}

	public void showTopBestScore()
	{
		this.m_leaderboardTimer.stopTimer();
		this.m_tweenPositionTimer.Play(false);
		this.m_tweenPositionBestScore.Play(true);
	}

	private void onDonjonButtonClicked()
	{
		SingletonMonoBehaviour<ApplicationManager>.Instance.goToDonjonLobby();
	}

	private void onInviteFriendsButtonClicked()
	{
		this.m_interfaceLeaderboard.openInviteFriends();
	}

	private void onGameCenterButtonClicked()
	{
		SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.PAGE_VISITED, AnalyticsPages.GAMECENTER);
		// With the debug flag off, a "coming soon" popup is shown for 1.5 seconds and nothing else
		// happens.
		if (!SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.isGameCenterEnabled)
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("common.comingSoon", new object[0]), 1.5f);
			return;
		}
		// When authentication had to start, the leaderboard is not shown on this press.
		if (GCManager.StartAuthenticationIfNeeded())
		{
			return;
		}
		GCManager.ShowLeaderboardOnCurrentHero();
	}

	private void onMessageCenterButtonClicked()
	{
		this.m_interfaceLeaderboard.switchMessageCenterLeaderboard();
	}

	private void onPlayButtonClicked()
	{
		// The run starts before the leaderboard interface is hidden, which also unloads its
		// textures.
		SingletonMonoBehaviour<ApplicationManager>.Instance.playStandardRun(true);
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceLeaderboard.hideInterface();
	}

	private void onShopButtonClicked()
	{
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showMenu(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceShop, true);
	}

	private void updateAvailablePicto()
	{
		// The badge is visible exactly when ShopAvailability.CanBuyItem returns true.
		ObjectHelper.SetActive(this.m_spritePictoAvailable.gameObject, ShopAvailability.CanBuyItem());
	}
}
