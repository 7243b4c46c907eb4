/*
 * Shows the donjon reward panel after the progress panel. showInterface slides it in from the
 * right and plays a success or failure sound. It sets up name-and-avatar-only challenger widgets
 * and picks the title text and font. It shows the amount from getRewardAmount and places the coin
 * icon just past that amount. onNextButtonClicked plays a transition sound, logs the
 * challenge-creation source and hands control to the controller stored by showInterface.
 */
using System;
using UnityEngine;
using brasatia.analytics;

[AddComponentMenu("BrasaTia/UI/Donjon/Donjon Reward")]
public class MDonjonReward : MonoBehaviour
{
    [SerializeField] UIFont m_fontGold;
    [SerializeField] UIFont m_fontWhite;
    
	public UILabel mTitleLabel;

	public UILabel mRewardAmount;

	public UILabel mNextButtonLabel;

	public MDonjonChallenger mMe;

	public MDonjonChallenger mOpponent;

    [SerializeField] UISprite m_spriteCoin;

    MDonjonProgressController _controller;

    /// <summary>
    /// Taken from the same GameObject in Awake; moveInterfaceFromRight needs it to be present.
    /// </summary>
    TweenPosition _tweenPosition;

    private void Awake()
    {
        this._tweenPosition = this.GetComponent<TweenPosition>();
    }
	
	public void showInterface(DonjonChallengeResult challenge, MDonjonProgressController controller)
	{
		moveInterfaceFromRight();

        if (challenge.isSuccessful())
        {
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiLevelNew, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
        }
        else
        {
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.MinigameLoseNothing, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
        }

        this._controller = controller;
		
		mMe.setupMinimal(new LocalPlayerChallenger(GameManager.localPlayer.playerStatic.Facebook));
		mOpponent.setupMinimal(new OpponentChallenger(challenge.getOpponentInfo().Facebook));
		
        // Gold only when the guest has played and the combined score meets the goal; otherwise
        // white.
        this.mTitleLabel.font = (challenge.hasGuestPlayed() && challenge.isSuccessful()) ? this.m_fontGold : this.m_fontWhite;
		LabelUtility.SetText(this.mTitleLabel, Localizer.Get(this.getTitleKey(challenge)), true);
		LabelUtility.SetText(this.mNextButtonLabel, Localizer.Get(this.getButtonLabel(challenge.hasGuestPlayed())), true);

        // With gain 30 this shows "30" on success and DefaultReward, "10", on failure.
        this.mRewardAmount.text = challenge.getRewardAmount().ToString();

        //move coin
        int marginCoin = (challenge.isSuccessful()) ? 50 : 20;
        m_spriteCoin.transform.localPosition = new Vector3(mRewardAmount.transform.localPosition.x + mRewardAmount.transform.localScale.x * 0.5f + marginCoin, m_spriteCoin.transform.localPosition.y, m_spriteCoin.transform.localPosition.z);
    }
	
	/// <summary>
	/// Starts one virtual screen width to the right and ends at x 0, keeping y and z; Reset lets
	/// the tween replay on every show.
	/// </summary>
	private void moveInterfaceFromRight()
	{
        this._tweenPosition.from = new Vector3(UIManager.VirtualScreenSize.x, this.transform.localPosition.y, this.transform.localPosition.z);
        this._tweenPosition.to = new Vector3(0, this.transform.localPosition.y, this.transform.localPosition.z);

        this._tweenPosition.Reset();
        this._tweenPosition.Play(true);
	}
	
	/// <summary>
	/// Depends only on isSuccessful, unlike the progress panel's title, which also checks whether
	/// the guest played.
	/// </summary>
	private string getTitleKey(DonjonChallengeResult challenge)
	{
		if (challenge.isSuccessful())
		{
			return "gameover.donjon.title.congratulation";
		}
		else
		{
			return "gameover.donjon.title.tooBad";
		}
	}

	/// <summary>
	/// Returns the same key whatever the argument.
	/// </summary>
	private string getButtonLabel(bool hasGuestPlayed)
	{
        return "gameover.donjon.reward.nextChallenge";
	}
    
	private string getGoalText(DonjonRun.MissionType missionType)
	{
		switch(missionType)
		{
			case DonjonRun.MissionType.COLLECT_COINS:
				return "gameover.donjon.goal.coins";
			case DonjonRun.MissionType.KILL_GUARDS:
				return "gameover.donjon.goal.guards";
			case DonjonRun.MissionType.RUN_DISTANCE:
				return "gameover.donjon.goal.distance";
			case DonjonRun.MissionType.RESIST_DRAGON_DISTANCE:
				return "gameover.donjon.goal.dragonDistance";
			case DonjonRun.MissionType.RESIST_WITCHES_DISTANCE:
				return "gameover.donjon.goal.witchDistance";
			case DonjonRun.MissionType.CATCH_SHIELDS:
				return "gameover.donjon.goal.shields";
			case DonjonRun.MissionType.RESIST_TIME:
				return "gameover.donjon.goal.time";
			case DonjonRun.MissionType.RESIST_DRAGON_TIME:
				return "gameover.donjon.goal.dragonTime";
			case DonjonRun.MissionType.RESIST_WITCHES_TIME:
				return "gameover.donjon.goal.witchTime";
			default:
				throw new System.Exception("Unknown mission objective : " + missionType);
		}
	}

	private string getUnitKey(DonjonRun.MissionType missionType)
	{
		switch(missionType)
		{
			case DonjonRun.MissionType.COLLECT_COINS:
				return "gameover.donjon.units.coins";
			case DonjonRun.MissionType.KILL_GUARDS:
				return "gameover.donjon.units.guards";
			case DonjonRun.MissionType.RUN_DISTANCE:
			case DonjonRun.MissionType.RESIST_DRAGON_DISTANCE:
			case DonjonRun.MissionType.RESIST_WITCHES_DISTANCE:
				return "gameover.donjon.units.meters";
			case DonjonRun.MissionType.CATCH_SHIELDS:
				return "gameover.donjon.units.shields";
			case DonjonRun.MissionType.RESIST_TIME:
			case DonjonRun.MissionType.RESIST_DRAGON_TIME:
			case DonjonRun.MissionType.RESIST_WITCHES_TIME:
				return "gameover.donjon.units.seconds";
			default:
				throw new System.Exception("Unknown mission objective : " + missionType);
		}
	}

	public void onNextButtonClicked()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiScreenTransitionHide, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
		// Logged with the previous-challenge source before control passes on.
		ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.CREATE_CHALLENGE_METHOD, DonjonCreateChallengeSource.PREVIOUS_CHALLENGE);

        // Relies on the controller stored by showInterface.
        this._controller.onRewardScreenFinished();
	}
}
