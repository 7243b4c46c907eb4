/*
 * Shows the game-over progress panel for a challenge result. showInterface centres the panel and
 * fills the title, unit, goal, total and button labels from the result. It picks the board colour
 * and sets up both challenger widgets. onNextButtonClicked may first open a Facebook request to
 * the opponent, and then always hands control back to the controller given to showInterface.
 * moveInterfaceToLeft slides the panel off screen when the reward panel takes over. showInterface
 * must run before the button is used, because the button relies on the controller and the opponent
 * widget it sets up.
 */
using System;
using UnityEngine;

[AddComponentMenu("BrasaTia/UI/Donjon/GameOver Donjon progress")]
public class MDonjonProgress : MonoBehaviour
{
	[SerializeField] Color m_blueBoardColor;

	[SerializeField] Color m_brownBoardColor;

	[SerializeField] UILabel m_labelTitle;

	public UILabel mUnitLabel;
	
	public UILabel mTotalAmountLabel;

	public UILabel mGoalLabel;

	public UILabel mNextButtonLabel;

	public MDonjonChallenger mMe;

	public MDonjonChallenger mOpponent;

	[SerializeField] UISprite m_progressBoard;

    /// <summary>
    /// Set by showInterface; onNextButtonClicked calls it, so it is null until the panel has been
    /// shown.
    /// </summary>
    MDonjonProgressController _controller;

    /// <summary>
    /// Taken from the same GameObject in Awake; moveInterfaceToLeft needs it to be present.
    /// </summary>
    TweenPosition _tweenPosition;

    /// <summary>
    /// True when the guest had not played at show time; it makes the next button send the challenge
    /// to the opponent.
    /// </summary>
    bool _inviteFacebookFriend = false;

    private void Awake()
    {
        this._tweenPosition = this.GetComponent<TweenPosition>();
    }
	
	/// <summary>
	/// Fills the panel from the result: the opponent's score is hidden (-1) until the guest has
	/// played, and the next button then sends the challenge to the opponent.
	/// </summary>
	public void showInterface(DonjonChallengeResult challenge, MDonjonProgressController controller)
	{
		this._controller = controller;
		// Resets x to 0 so the panel is centred again after an earlier moveInterfaceToLeft left it
		// off screen; y and z are kept.
		this.transform.localPosition = new Vector3(0f, this.transform.localPosition.y, this.transform.localPosition.z);

		LabelUtility.SetText(this.m_labelTitle, Localizer.Get(this.getTitleKey(challenge)), true);
		LabelUtility.SetText(this.mUnitLabel, Localizer.Get(this.getUnitKey(challenge.getMissionType())), true);
		// Localized goal phrase followed by the number, for example the coins goal text then "
		// 500".
		LabelUtility.SetText(this.mGoalLabel, Localizer.Get(this.getGoalText(challenge.getMissionType())) + " " + challenge.getGoal(), true);
		this.mTotalAmountLabel.text = challenge.getTotalScore().ToString();
		LabelUtility.SetText(this.mNextButtonLabel, Localizer.Get(this.getButtonLabel(challenge.hasGuestPlayed())), true);
		// Brown board for a lost challenge, as the lost background; blue otherwise.
		this.m_progressBoard.color = (challenge.hasGuestPlayed() && !challenge.isSuccessful()) ? this.m_brownBoardColor : this.m_blueBoardColor;

		this.mMe.setup(new LocalPlayerChallenger(GameManager.localPlayer.playerStatic.Facebook), challenge.getLocalScore());
		this.mOpponent.setup(new OpponentChallenger(challenge.getOpponentInfo().Facebook), challenge.hasGuestPlayed() ? challenge.getOpponentScore() : -1);

		this._inviteFacebookFriend = !challenge.hasGuestPlayed();
	}

	/// <summary>
	/// Not played gives the pending title. After the guest has played, success or failure is judged
	/// by combined score against goal.
	/// </summary>
	private string getTitleKey(DonjonChallengeResult challenge)
	{
		if (!challenge.hasGuestPlayed ())
		{
			return "gameover.donjon.title.pendingMission";
		}
		else if (challenge.isSuccessful ())
		{
			return "gameover.donjon.title.missionSuccess";
		}
		else
		{
			return "gameover.donjon.title.missionFailure";
		}
	}
	
	/// <summary>
	/// Tweens from the current position to x equal to minus the virtual screen width. Reset
	/// restarts the tween from the new from value before playing forward.
	/// </summary>
	public void moveInterfaceToLeft()
	{
        _tweenPosition.from = this.transform.localPosition;
        _tweenPosition.to = new Vector3(-UIManager.VirtualScreenSize.x, this.transform.localPosition.y, this.transform.localPosition.z);
        _tweenPosition.Reset();

		_tweenPosition.Play(true);
	}
	
	private string getButtonLabel(bool hasGuestPlayed)
	{
		if (hasGuestPlayed)
		{
			return "gameover.donjon.button.reward";
		}
        else
        {
            return "gameover.donjon.sendChallenge";
        }
	}

	/// <summary>
	/// Distance and time variants each have their own key; any mission type not listed throws,
	/// which aborts showInterface.
	/// </summary>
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

	/// <summary>
	/// Distance missions share meters and time missions share seconds; unlisted types throw.
	/// </summary>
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
        if (this._inviteFacebookFriend)
        {
            // Uses the opponent widget's profile, so mOpponent must have been set up by
            // showInterface.
            FacebookShare.DialogSendAppRequestToFriend(mOpponent.Challenger.facebookProfile.FacebookId, Localizer.Get("donjon.challenge.send.facebook"), FacebookShare.RequestDonjonSendChallenge);
        }

        // Reached whether or not the request dialog was opened.
        _controller.onProgressionScreenFinished();
	}
}
