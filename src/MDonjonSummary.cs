/*
 * Pre-run summary screen for one donjon challenge. showSummaryInterface opens the screen in a
 * loading state and asks a DonjonChallengeProvider for the challenge. Success stores it and fills
 * SummaryUI, while failure shows a readable error and a back button. Retry asks the same stored
 * provider again, play passes the stored challenge to ApplicationManager, and back returns to the
 * lobby. The provider is stored after getChallenge returns, so a provider that answers at once, as
 * FixedChallengeProvider does, runs the success callback first; neither callback reads the stored
 * provider.
 */
using UnityEngine;
using brasatia.analytics;

public class MDonjonSummary : MInterface
{
	[SerializeField] Transform m_summaryLoading;
	[SerializeField] Transform m_summaryErrorLoading;
	[SerializeField] Transform m_summaryBackButton;
	[SerializeField] UILabel m_labelErrorLoading;
	[SerializeField] Transform m_babyKing;
	[SerializeField] Transform m_summaryInfo;
	[SerializeField] SummaryUI m_summaryUI;

    /// <summary>
    /// Filled only by onGetChallengeSuccess; the play button passes whatever the last successful
    /// load stored.
    /// </summary>
    private DonjonChallenge _challenge;
    private DonjonChallengeProvider _challengeProvider;

    public void showSummaryInterface(DonjonChallengeProvider iDonjonChallengeProvider)
    {
        // Only the loading indicator stays visible until a callback answers.
        showInterface();
        ObjectHelper.SetActive(m_babyKing.gameObject, false);
        ObjectHelper.SetActive(m_summaryLoading.gameObject, true);
        ObjectHelper.SetActive(m_summaryErrorLoading.gameObject, false);
        ObjectHelper.SetActive(m_summaryBackButton.gameObject, false);
        ObjectHelper.SetActive(m_summaryInfo.gameObject, false);

        iDonjonChallengeProvider.getChallenge(new System.Action<DonjonChallenge>(onGetChallengeSuccess), new System.Action<string, int>(onGetChallengeError));
        _challengeProvider = iDonjonChallengeProvider;
    }

    private void onGetChallengeError(string message, int errorCode)
    {
        ObjectHelper.SetActive(m_summaryLoading.gameObject, false);
        // Loading is hidden here because onErrorLoadingSummary only turns on the error panel and
        // back button.
        onErrorLoadingSummary(message, errorCode);
    }

    private void onGetChallengeSuccess(DonjonChallenge challenge)
    {
        this._challenge = challenge;

        ObjectHelper.SetActive(m_summaryLoading.gameObject, false);
        ObjectHelper.SetActive(m_summaryInfo.gameObject, true);

        m_summaryUI.updateUserInterface(this._challenge);
    }

	private void onErrorLoadingSummary(string iErrorMessage, int iErrorCode)
	{
		ObjectHelper.SetActive(m_summaryErrorLoading.gameObject, true);
		ObjectHelper.SetActive(m_summaryBackButton.gameObject, true);

        // The raw message and code go through ErrorMessageManager to produce the displayed text.
        m_labelErrorLoading.text = ErrorMessageManager.getDisplayableErrorMessage(iErrorMessage, iErrorCode);
	}

	/// <summary>
	/// Restores the loading state and repeats the request with the stored provider; with
	/// DonjonChallengeCreator that is a fresh creation request.
	/// </summary>
	private void onButtonRetryClicked()
	{
		ObjectHelper.SetActive(m_summaryLoading.gameObject, true);
		ObjectHelper.SetActive(m_summaryBackButton.gameObject, false);
		ObjectHelper.SetActive(m_summaryErrorLoading.gameObject, false);

        _challengeProvider.getChallenge(new System.Action<DonjonChallenge>(onGetChallengeSuccess), new System.Action<string, int>(onGetChallengeError));
	}

	private void onPlayButtonClicked()
	{
        ApplicationManager.Instance.playDonjonChallenge(this._challenge);
	}

	private void onBackButtonPressed()
	{
		ApplicationManager.Instance.goToDonjonLobby();
	}

    /// <summary>
    /// Serializable so its widgets and colours are assigned in the inspector as part of
    /// MDonjonSummary.
    /// </summary>
    [System.Serializable]
    public class SummaryUI
    {
        public UISprite spriteVanityRunner = null;
        public UILabel labelPlayerName = null;
        public UILabel labelPlayerStatus = null;
        public UISprite spinnerPlayerAvatar = null;
        public UITexture texturePlayer = null;
        public UILabel labelFriendName = null;
        public UILabel labelFriendStatus = null;
        public UISprite spinnerFriendAvatar = null;
        public UITexture textureFriend = null;
        public UILabel labelGoal = null;
        public UILabel labelGain = null;
        public UILabel labelDifficulty = null;
        public UISprite spriteDifficultyBackground = null;
        public Color colorDifficultyEasy;
        public Color colorDifficultyMedium;
        public Color colorDifficultyHard;
        
        /// <summary>
        /// Both players (name, avatar, score once played), the goal, the gain, the run's difficulty
        /// (from DonjonManager's run) and the runner in the player's selected costume.
        /// </summary>
        public void updateUserInterface(DonjonChallenge challenge)
        {
            DonjonChallenge.RunInfo runInfo = challenge.runInfo;
            FacebookProfile me = GameManager.localPlayer.playerStatic.Facebook;
            FacebookProfile friend = challenge.getOpponentInfo().Facebook;

            LabelUtility.SetText(this.labelPlayerName, Localizer.Get("gameover.donjon.localPlayer.name"), true);
            LabelUtility.SetText(this.labelFriendName, friend.GetDisplayName(), true);
            // The owner counts as played in every state except waiting-for-owner, and the guest
            // only once complete. Example: waiting-for-guest with isOwner true shows the local
            // score and a blank opponent; with isOwner false the local side is blank and the
            // opponent shows the owner's score.
            bool ownerPlayed = challenge.state != DonjonChallenge.DonjonState.STATUS_WAITING_OWNER_PLAYER;
            bool guestPlayed = challenge.state == DonjonChallenge.DonjonState.STATUS_COMPLETE;
            bool mePlayed = challenge.isOwner ? ownerPlayed : guestPlayed;
            bool friendPlayed = challenge.isOwner ? guestPlayed : ownerPlayed;
            this.labelPlayerStatus.text = mePlayed ? challenge.getLocalScore().ToString() : string.Empty;
            this.labelFriendStatus.text = friendPlayed ? challenge.getOpponentScore().ToString() : string.Empty;
            MenuInterfaceManager.avatarCache.LoadWithSpinner(me.PictureUrl, this.texturePlayer, this.spinnerPlayerAvatar);
            MenuInterfaceManager.avatarCache.LoadWithSpinner(friend.PictureUrl, this.textureFriend, this.spinnerFriendAvatar);

            // Localized goal phrase followed by the numeric goal, as on the progress panel.
            LabelUtility.SetText(this.labelGoal, Localizer.Get(this.getGoalText(runInfo.missionType)) + " " + runInfo.goal, true);
            // Shows the run's gain, not getRewardAmount, so it is the amount paid on success.
            this.labelGain.text = runInfo.gain.ToString();

            // runID indexes DonjonManager's runArray directly. The enum name is lowercased into
            // the key, so DonjonDifficulty.EASY becomes "donjon.difficulty.easy".
            int difficulty = SingletonMonoBehaviour<DonjonManager>.Instance.runArray[runInfo.runID].difficulty;
            LabelUtility.SetText(this.labelDifficulty, Localizer.Get("donjon.difficulty." + ((DonjonDifficulty)difficulty).ToString().ToLower()), true);
            this.spriteDifficultyBackground.color = this.getDifficultyColor(difficulty);

            // runnerType is cast to HeroType to find the hero, whose currently selected vanity
            // supplies the big icon.
            this.spriteVanityRunner.spriteName = HeroRegistry.Instance.HeroDataByType[(brasatia.model.HeroType)runInfo.runnerType].SelectedVanity.BigIconName;
        }

        /// <summary>
        /// Any value other than EASY or MEDIUM gets the hard colour.
        /// </summary>
        private Color getDifficultyColor(int iDifficulty)
        {
            if (iDifficulty == (int)DonjonDifficulty.EASY)
            {
                return this.colorDifficultyEasy;
            }
            else if (iDifficulty == (int)DonjonDifficulty.MEDIUM)
            {
                return this.colorDifficultyMedium;
            }
            else
            {
                return this.colorDifficultyHard;
            }

        }

        /// <summary>
        /// Same keys as on the game-over panels; unlisted mission types throw and stop
        /// updateUserInterface.
        /// </summary>
        private string getGoalText(DonjonRun.MissionType missionType)
        {
            switch (missionType)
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
    }
}
