/*
 * Drives the score part of the game over screen. After an optional 1 s pause the distance label
 * counts up, then the XP bar fills with this run's gain. showFinalScoreScreen then sets the final
 * values, submits score and XP, and slides the buttons in. A tap on the collider skips straight to
 * that final state. showInterfaceScore must start the sequence because it sets mFinalScore,
 * mCurrentXP and mXpToGainTotal, which every later step reads.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;
using Prime31;
using System;
using System.Collections;
using UnityEngine;

public class MGameOverScore : MGameOverInterface
{	
	private const float DURATION_XP_ANIMATION = 2.5f;
	private const float DURATION_DISTANCE_ANIMATION = 1.5f;
	
	[SerializeField]
	private UILabel m_labelScore;
	[SerializeField]
	private UILabel m_labelDetails;
	[SerializeField]
	private UILabel m_labelLevel;
	[SerializeField]
	private UILabel m_labelPourcentageXP;
	[SerializeField]
	private UISlider m_sliderXP;
	[SerializeField]
	private UISprite m_spriteSliderXPForeground;
	[SerializeField]
	private TweenScale m_tweenScaleHighScore;
	[SerializeField]
	private TweenAlpha m_tweenAlphaHighScore;
	[SerializeField]
	private TweenPosition m_tweenPositionPublishButton;
	[SerializeField]
	private TweenPosition m_tweenPositionNextButton;
    /// <summary>
    /// These public fields are tweened by name through Prop strings below, so renaming them breaks
    /// those tweens.
    /// </summary>
    [HideInInspector]
	public int	mFinalScore;
    [HideInInspector]
	public int	mCurrentXP;

	/// <summary>
	/// XP this run adds, after potion doubling and the debug multiplier. It is added to the player
	/// only in showFinalScoreScreen.
	/// </summary>
	private int	mXpToGainTotal			= 0;

	private Tweener m_distanceAnimationTweener;
	private Tweener m_xpAnimationTweener;
	
	private void displayHighScore()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiRecordNew, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
		this.m_tweenScaleHighScore.Play(true);
		this.m_tweenAlphaHighScore.Play(true);
    }
	
	public void showInterfaceScore(bool iUseAnimation, RunResult runResult)
	{
		this.showInterface(iUseAnimation);
		
		this.collider.enabled = true;
		
		ObjectHelper.SetActive(this.m_tweenPositionNextButton.gameObject, false);
		ObjectHelper.SetActive(this.m_tweenPositionPublishButton.gameObject, false);
		ObjectHelper.SetActive(m_tweenScaleHighScore.gameObject, false);
			
		this.mFinalScore = runResult.distance;
		
		this.m_labelScore.text = "0M";
		
		// XP.
		this.mCurrentXP = XpProgression.GetCurrentXP();
		this.mXpToGainTotal = XpProgression.GetXPWonFromDistance(mFinalScore);
		
		// A potion doubles the gain, so a distance worth 150 XP gives 300. The debug factor
		// multiplies afterwards and is cast to int first, so a factor of 2.7 counts as 2.
		if (runResult.xpPotionUsed)
			mXpToGainTotal *= 2;
		
		this.m_spriteSliderXPForeground.spriteName = (runResult.xpPotionUsed) ? "game_over_score_gold_gauge_frontground" : "game_over_score_gauge_frontground";
		this.m_spriteSliderXPForeground.MakePixelPerfect();

		if (SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.superFastMode)
		{
			this.mXpToGainTotal *= (int)SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.superFastFactor;
		}
		
		// The bar starts from the XP held before this run, since AddXP has not been called yet.
		XpProgression.LevelAndProgression levelAndProgression = XpProgression.GetProgress(XpProgression.GetCurrentXP());
		this.m_sliderXP.sliderValue = levelAndProgression.progression;
		this.m_labelPourcentageXP.text = ((int)(levelAndProgression.progression*100.0f)) + "%";
		this.m_labelLevel.text = GameManager.localPlayer.playerStat.Level.ToString();
		
		// With double coins only the text changes; coinEarned is shown unmultiplied after the
		// prefix.
		string lDetails = (GameManager.localPlayer.wallet.DoubleCoinsEnabled) ? "2 x " + runResult.coinEarned : runResult.coinEarned.ToString();
		
		LabelUtility.SetText(
			this.m_labelDetails, 
			Localizer.Get("gameover.score", new object[] { lDetails, runResult.kills }),
			true
		);
		
		FacebookShare.PostOpenGraphItemAmount(
			this,
			FacebookShare.Run, 
			FacebookShare.Distance,
			string.Empty,
			Localizer.Get("gameover.score.publishCaption") + ": " + runResult.distance + " " + Localizer.Get("gameover.donjon.units.meters").ToLower(),
			Localizer.Get("gameover.score.publishName", runResult.distance),
			"range|" + runResult.distance + " " + Localizer.Get("gameover.donjon.units.meters").ToLower()	
		);

		this.m_tweenScaleHighScore.Reset();
		this.m_tweenAlphaHighScore.Reset();
		
		if (GameManager.localPlayer.hasServerAccount())
		{
			SingletonMonoBehaviour<LeaderboardManager>.Instance.stopWaitForEndOfTournament();
		}
		
		// OnClick can cut this animation chain short at any point.
		StartCoroutine(this.animateScoreScreenCoroutine(runResult));
	}

	// Called from UI Collider, for instance when used click on button display final score.
    private void OnClick()
    {
		// Stopping coroutines first keeps a pending distance or XP animation from starting after
		// the jump. Disabling the collider stops further taps from reaching this method.
		this.StopAllCoroutines();
		this.showFinalScoreScreen();
		this.collider.enabled = false;
    }

	IEnumerator animateScoreScreenCoroutine(RunResult runResult)
	{
		if (!SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.superFastMode)
		{
			yield return new WaitForSeconds(1.0f);
		}
		
		this.startDistanceAnimation(runResult);		
	}

	private void startDistanceAnimation(RunResult runResult)
	{
		float duration = MGameOverScore.DURATION_DISTANCE_ANIMATION;
		
		// Tweens mFinalScore to its own value, so the field never changes. The visible count comes
		// from onUpdateDistance, which receives the final distance as a parameter.
		m_distanceAnimationTweener = HOTween.To(this,duration,new TweenParms()
					.Prop("mFinalScore", this.mFinalScore)
					.OnUpdate(this.onUpdateDistance, this.mFinalScore)
					.OnComplete( () => this.onUpdateDistanceComplete() ));
		
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiScoreCountLoop, AudioManager.AudioClipMode.LOOP, AudioManager.AudioClipType.SOUND, 1.0f);
	}

	private void onUpdateDistance(TweenEvent iData)
	{
		// Uses the elapsed-time fraction rather than an eased value. With a final distance of
		// 1200, at 0.75 s of 1.5 s the label reads 600M.
		float position = iData.tween.position / iData.tween.duration;
		
		int finalDistance = (int)((System.Object[])iData.parms)[0];
		
		float newDistance = finalDistance * position;
		
		m_labelScore.text = ((int)newDistance)+ "M";
	}

	private void onUpdateDistanceComplete()
	{
		// Stops the count loop started with the distance tween; showFinalScoreScreen stops it as
		// well, in case a tap skipped this callback.
		SingletonMonoBehaviour<AudioManager>.Instance.Stop(SoundEventNames.UiScoreCountLoop);
			
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.GameConfig, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiScoreCongratulations, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
	
		StartCoroutine(startXPAnimation());
	}
	
	IEnumerator startXPAnimation()
	{
		yield return new WaitForSeconds(0.5f);
		
		// The duration is 2.5 s times GetPourcentageOfXpWon, so a result of 0.5 gives 1.25 s.
		float xpAnimationDuration = DURATION_XP_ANIMATION * XpProgression.GetPourcentageOfXpWon(this.mCurrentXP, this.mXpToGainTotal);
		
		// mCurrentXP itself moves to the sum, while the start and end values travel as parameters
		// to onUpdateSlider. Completion leads to showFinalScoreScreen.
		m_xpAnimationTweener = HOTween.To(this,xpAnimationDuration,new TweenParms()
					.Prop("mCurrentXP", this.mCurrentXP + this.mXpToGainTotal)
					.OnUpdate(this.onUpdateSlider, this.mCurrentXP, this.mCurrentXP + this.mXpToGainTotal)
					.OnComplete(this.showFinalScoreScreen));
					
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiScoreBarGrow, AudioManager.AudioClipMode.LOOP, AudioManager.AudioClipType.SOUND, 1.0f);
	}

	private void onUpdateSlider(TweenEvent iData)
	{
		float position = iData.tween.position / iData.tween.duration;
		
		int startXP = (int)((System.Object[])iData.parms)[0];
		int finalXP = (int)((System.Object[])iData.parms)[1];
		
		// Interpolates XP linearly: start 900 and end 1300 at half time give 1100, which
		// GetProgress turns into a level and a bar fraction.
		int distanceCovered = (int)(startXP + ((finalXP - startXP) * position));
		
		XpProgression.LevelAndProgression levelAndProgression = XpProgression.GetProgress(distanceCovered);
				
		this.m_sliderXP.sliderValue = levelAndProgression.progression;
		this.m_labelPourcentageXP.text = ((int)(levelAndProgression.progression*100.0f)) + "%";
		
		// A level change is detected by comparing label text; each new level restarts the bar grow
		// loop from its beginning.
		if (!this.m_labelLevel.text.Equals(levelAndProgression.level.ToString()))
		{
			this.m_labelLevel.text = levelAndProgression.level.ToString();
			
			SingletonMonoBehaviour<AudioManager>.Instance.Stop(SoundEventNames.UiScoreBarGrow);
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiScoreBarGrow, AudioManager.AudioClipMode.LOOP, AudioManager.AudioClipType.SOUND, 1.0f);
		}
	}

	/// <summary>
	/// Reached from the XP tween's completion or from OnClick. The run's XP is added to the player
	/// in this method.
	/// </summary>
	private void showFinalScoreScreen()
	{
		// Both tweeners are killed so a skipped animation stops updating the labels once the final
		// values are set.
		if (this.m_distanceAnimationTweener != null)
		{
			HOTween.Kill(this.m_distanceAnimationTweener);
		}
		
		if (this.m_xpAnimationTweener != null)
		{
			HOTween.Kill(this.m_xpAnimationTweener);
		}
		
		if (SingletonMonoBehaviour<AudioManager>.Instance.IsPlaying(SoundEventNames.UiScoreBarGrow))
		{
			SingletonMonoBehaviour<AudioManager>.Instance.FadeOut(SoundEventNames.UiScoreBarGrow, 0.2f, true);
		}
		
		// Compares against the stored high score before setLocalPlayerScore is called below.
		if (mFinalScore > GameManager.localPlayer.playerStat.Highscore)
		{			
			ObjectHelper.SetActive(this.m_tweenScaleHighScore.gameObject, true);
			this.displayHighScore();
		}

		GameManager.localPlayer.setLocalPlayerScore(this, mFinalScore);			
		this.updateGameCenterScore(mFinalScore);
		
		if (GameManager.localPlayer.hasFacebookAccount())
		{
			this.updateFacebookScore(mFinalScore);
		}		
		
		if (GameManager.localPlayer.hasServerAccount())
		{
			SingletonMonoBehaviour<LeaderboardManager>.Instance.resetWaitForEndOfTournament();
		}
		
		SingletonMonoBehaviour<AudioManager>.Instance.Stop(SoundEventNames.UiScoreCountLoop);
		
		this.m_labelScore.text = mFinalScore + "M";

		// Adds the full gain at once, however far the bar animation got, then reads the level and
		// bar fraction from the new total.
		XpProgression.AddXP(this.mXpToGainTotal);
		XpProgression.LevelAndProgression levelAndProgression = XpProgression.GetProgress(XpProgression.GetCurrentXP());
		
		this.m_sliderXP.sliderValue = levelAndProgression.progression;
		this.m_labelPourcentageXP.text = ((int)(levelAndProgression.progression*100.0f)) + "%";
		
		// A level difference means a level-up; playerHasLevelUp receives the unlock for the level
		// just stored.
		if (GameManager.localPlayer.playerStat.Level != levelAndProgression.level)
		{
			GameManager.localPlayer.setLocalPlayerLevel(this, levelAndProgression.level);
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.playerHasLevelUp(XpProgression.GetUnlockedObjectFromLevel(GameManager.localPlayer.playerStat.Level));
		}
		
		this.m_labelLevel.text = GameManager.localPlayer.playerStat.Level.ToString();
		
		StartCoroutine(this.waitAndShowNextButtonCoroutine());
	}

	private void updateGameCenterScore(int score)
    {
		GCManager.UpdateScore(score);
    }
    
    private void updateFacebookScore(int score)
    {
    	FacebookShare.PostScore(this, score);
	}

    IEnumerator waitAndShowNextButtonCoroutine()
	{
		// This part runs synchronously up to the yield, so the collider is off as soon as the
		// final screen starts; the buttons follow 0.25 s later.
		this.collider.enabled = false;

		yield return new WaitForSeconds(0.25f);
		
		ObjectHelper.SetActive(this.m_tweenPositionNextButton.gameObject, true);
		this.m_tweenPositionNextButton.Reset();
		// The next button slides in from one virtual screen width to the right. The publish button
		// comes from the left, and only when the player has a Facebook account.
		this.m_tweenPositionNextButton.from = new Vector3(UIManager.VirtualScreenSize.x, this.m_tweenPositionNextButton.transform.localPosition.y, this.m_tweenPositionNextButton.transform.localPosition.z);
		this.m_tweenPositionNextButton.Play(true);
		
		if (GameManager.localPlayer.hasFacebookAccount())
		{
			ObjectHelper.SetActive(this.m_tweenPositionPublishButton.gameObject, true);
			this.m_tweenPositionPublishButton.Reset();
			this.m_tweenPositionPublishButton.from = new Vector3(-UIManager.VirtualScreenSize.x, this.m_tweenPositionPublishButton.transform.localPosition.y, this.m_tweenPositionPublishButton.transform.localPosition.z);
			this.m_tweenPositionPublishButton.Play(true);
		}
		
		// Passes half the publish tween's duration, which is read even when that button stays
		// inactive.
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiScoreNextButtonAppear, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f, this.m_tweenPositionPublishButton.duration*0.5f);
	}

	private void onNextButtonClicked()
	{
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.onNextButtonPressed();
	}
	
	private void onPublishButtonClicked()
	{
		// The shared distance comes from CoveredDistanceComputer.Distance, not from mFinalScore.
		FacebookShare.DialogPublishOnWall(Localizer.Get("gameover.score.publishName", CoveredDistanceComputer.Distance), 
											Localizer.Get("gameover.score.publishCaption"),
											"publish_distance_ran.jpg",
											FacebookShare.PostScoreAction);
	}
	
	/// <summary>
	/// These subscriptions pair with OnDisable, so only an enabled screen handles dialog results.
	/// </summary>
	private void OnEnable()
    {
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
		// Shows the popup only when the returned url contains the player's Facebook id; every url
		// is logged either way.
		if (url.Contains(GameManager.localPlayer.playerStatic.Facebook.FacebookId))
		{
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("gameover.score.publishSent"));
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
