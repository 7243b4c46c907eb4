/*
 * Shows the end-of-tournament reward once. A rank set through SetLastTournamentRank is kept both
 * in a static field and in PlayerPrefsStore; Init reloads it, and
 * checkAndDisplayLastTournamentRank displays it and then clears it. Displaying grants coins by
 * rank, shows the matching medal and slides the shared game over panel in. The next button slides
 * that panel out, and when its tween ends the panel and this screen are hidden.
 */
using Prime31;
using System;
using UnityEngine;

public class MGameOverTournamentEnd : MInterface
{
	public const string PREF_TOURNAMENT_ENDED_RANK = "PREF_TOURNAMENT_ENDED_RANK";

	[SerializeField]
	private UILabel	m_labelCongratulation;
	[SerializeField]
	private UILabel	m_labelReward;
	[SerializeField]
	private UISprite m_spriteMedal1;
	[SerializeField]
	private UISprite m_spriteMedal2;
	[SerializeField]
	private UISprite m_spriteMedal3;
	
	/// <summary>
	/// Rank last displayed, kept for the publish dialog's text and image name.
	/// </summary>
	private int		m_lastTournamentRank	= 0;
	
	/// <summary>
	/// -1 means no pending result; only ranks above 0 are displayed.
	/// </summary>
	public static int LastTournamentRank = -1;
	
	public static void Init()
	{
		MGameOverTournamentEnd.LastTournamentRank = PlayerPrefsStore.GetInt(MGameOverTournamentEnd.PREF_TOURNAMENT_ENDED_RANK, -1);
	}
	
	public static void SetLastTournamentRank(int iRank)
	{
		MGameOverTournamentEnd.LastTournamentRank = iRank;
		PlayerPrefsStore.SetInt(MGameOverTournamentEnd.PREF_TOURNAMENT_ENDED_RANK, MGameOverTournamentEnd.LastTournamentRank);
	}
	
	public void checkAndDisplayLastTournamentRank()
	{
		if (MGameOverTournamentEnd.LastTournamentRank > 0)
		{
			this.showTournamentResult(MGameOverTournamentEnd.LastTournamentRank);
			// Cleared both in memory and in PlayerPrefsStore, so Init does not bring the result
			// back after a restart.
			MGameOverTournamentEnd.SetLastTournamentRank(-1);
		}
	}
	
	public override void showInterface()
	{		
		// The halo background is loaded before the screen appears and unloaded in hideInterface
		// after it hides.
		SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.haloBlueBackground.loadTexture();
		
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiScreenTransitionShow, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
		
		base.showInterface();
	}
	
	public override void hideInterface()
	{
		base.hideInterface();
		
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiScreenTransitionHide, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
			
		SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.haloBlueBackground.unloadTexture();
	}
	
	private void showTournamentResult(int iRank)
	{
		this.m_lastTournamentRank = iRank;
		this.showInterface();
		
		LabelUtility.SetText(
			this.m_labelCongratulation,
			Localizer.Get("gameover.tournament.congratulations", new object[] {iRank}),
			true
		);
		
		// Coins granted by rank: 1000, 750 or 500 for ranks 1 to 3, and 0 otherwise. Rank 5 still
		// adds 0 coins and sends the analytics event.
		int removableXP = 0;
		if (iRank == 1)
		{
			removableXP = 1000;
		}
		else if (iRank == 2)
		{
			removableXP = 750;
		}
		else if (iRank == 3)
		{
			removableXP = 500;
		}
		
		// One medal shows for each of ranks 1 to 3; any other rank shows none.
		ObjectHelper.SetActive(this.m_spriteMedal1.gameObject, iRank == 1);
		ObjectHelper.SetActive(this.m_spriteMedal2.gameObject, iRank == 2);
		ObjectHelper.SetActive(this.m_spriteMedal3.gameObject, iRank == 3);

		GameManager.localPlayer.wallet.AddCoins(removableXP);
		SingletonMonoBehaviour<brasatia.analytics.ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(brasatia.analytics.ApplicationAnalyticsEvent.COINS_GAINED, new CoinsGainedData(brasatia.analytics.CoinsGainedSource.TOURNAMENT, removableXP));

		LabelUtility.SetText(this.m_labelReward, Localizer.Get("gameover.tournament.reward", new object[] {removableXP}), true);
		
		// The game over panel is also used by the other game over screens. It is switched on here
		// and its position tween is replayed from the start.
		ObjectHelper.SetActiveSelf (SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.gameObject, true);
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.PositionTween.Reset();
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.PositionTween.Play(true);
		
		ObjectHelper.SetActive(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.BackgroundTransform.gameObject, true);
	}

	private void onPublishButtonClicked()
	{
		// The image name carries the rank, so rank 2 gives publish_tournament_end_2.jpg.
		FacebookShare.DialogPublishOnWall(Localizer.Get("gameover.tournament.publishName", this.m_lastTournamentRank), 
											Localizer.Get("gameover.tournament.publishCaption"),
											"publish_tournament_end_" + this.m_lastTournamentRank + ".jpg",
											FacebookShare.TournamentEnd);
	}
	
	private void onNextButtonClicked()
	{
		// Plays the panel tween backwards and registers this object to be notified, by method
		// name, when it ends. Renaming onGameOverHideFinished breaks that link.
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.PositionTween.Play (false);
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.PositionTween.eventReceiver = this.gameObject;
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.PositionTween.callWhenFinished = "onGameOverHideFinished";

		ObjectHelper.SetActive(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.HaloAlphaTween.gameObject, false);
	}
	
	private void onGameOverHideFinished()
	{
		// Unregisters first, so later runs of the shared panel tween no longer call back here.
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.PositionTween.eventReceiver = null;
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.PositionTween.callWhenFinished = String.Empty;
		
		ObjectHelper.SetActive(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.BackgroundTransform.gameObject, false);
		
		ObjectHelper.SetActiveSelf(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.gameObject, false);
		
		this.hideInterface();
	}
	
	private void OnEnable()
    {
    	// These handlers mirror those in MGameOverScore but use tournament texts. The popup
    	// appears only when the url contains the player's Facebook id.
    	FacebookManager.dialogCompletedWithUrlEvent += facebookDialogCompletedWithUrl;
        FacebookManager.dialogFailedEvent += facebookDialogFailed;
	}
	
	private void OnDisable()
    {
    	FacebookManager.dialogCompletedWithUrlEvent -= facebookDialogCompletedWithUrl;
        FacebookManager.dialogFailedEvent -= facebookDialogFailed;
	}
	
    void facebookDialogCompletedWithUrl( string url )
    {
		if (url.Contains(GameManager.localPlayer.playerStatic.Facebook.FacebookId))
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("gameover.tournament.publishSent"));
		}

        Debug.Log( "facebookDialogCompletedWithUrl: " + url );
    }
    
    void facebookDialogFailed( P31Error error )
    {
        SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("common.error.occured") + "\n" + error);
        Debug.Log( "facebookDialogFailed: " + error );
        
        SingletonMonoBehaviour<ErrorMessageManager>.Instance.ReportErrorToBackOffice(error.ToString());
    }
}
