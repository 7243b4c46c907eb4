/*
 * Drives one lobby row, either for an existing challenge or for a friend who can be challenged.
 * initRowForChallenge chooses among the play, answer, resend and waiting buttons using four
 * things: the deleted flag, whether the local player owns the challenge, its state, and the time
 * since its last activity. initRowForFriend shows only play. The click handlers open the challenge
 * summary, create a challenge, show a previous result, delete, or nudge the opponent both on
 * Facebook and through the lobby's game server call.
 */
using System;
using brasatia.analytics;
using UnityEngine;

public class MDonjonLobbyRow : MonoBehaviour
{
    [SerializeField]
    private UILabel m_labelName;

    [SerializeField]
    private UILabel m_labelVictories;

    [SerializeField]
    private Transform m_buttonPlay;

    [SerializeField]
    private Transform m_buttonAnswer;

    [SerializeField]
    private Transform m_buttonResend;

    [SerializeField]
    private Transform m_buttonWaiting;

    [SerializeField]
    private Transform m_buttonDelete;

    [SerializeField]
    private Transform m_buttonDeleteTest;

    [SerializeField]
    private Transform m_buttonConfirmDelete;

    [SerializeField]
    private UILabel m_labelDeleted;

    [SerializeField]
    private UISprite m_spriteSpinnerAvatar;

    [SerializeField]
    private UITexture m_textureAvatar;

    private BrasaTiaPlayer m_playerInfo;

    private DonjonChallenge m_challenge;

    private MDonjonLobby m_donjonLobby;

    /// <summary>
    /// A challenge idle for longer than one hour offers resend instead of the waiting button.
    /// </summary>
    private static readonly TimeSpan THRESHOLD_FOR_RESEND = TimeSpan.FromHours(1.0);

    public BrasaTiaPlayer PlayerInfo
    {
        get
        {
            return m_playerInfo;
        }
        private set
        {
            m_playerInfo = value;
        }
    }

    public void initRowForChallenge(BrasaTiaPlayer iPlayerInfo, DonjonChallenge iDonjonChallenge, MDonjonLobby donjonLobby)
    {
        PlayerInfo = iPlayerInfo;
        m_challenge = iDonjonChallenge;
        m_donjonLobby = donjonLobby;
        LabelUtility.SetText(m_labelName, PlayerInfo.Facebook.GetDisplayName(), true);
        m_labelVictories.text = Localizer.Get("donjon.victories", new object[] { m_challenge.victories });
        ObjectHelper.SetActive(m_labelVictories.gameObject, true);
        DonjonChallenge.DonjonState challengeState = m_challenge.state;
        // Both delete buttons start hidden, and nothing in this class shows them again.
        ObjectHelper.SetActive(m_buttonDelete.gameObject, false);
        ObjectHelper.SetActive(m_buttonDeleteTest.gameObject, false);
        MenuInterfaceManager.avatarCache.LoadWithSpinner(PlayerInfo.Facebook.PictureUrl, m_textureAvatar, m_spriteSpinnerAvatar);
        // Re-enabled on every init, because onButtonResendClicked disables it after one nudge.
        m_buttonResend.GetComponent<UIButton>().isEnabled = true;
        if (m_challenge.isDeleted())
        {
            showDeleted();
        }
        else
        {
            showDeleted(false);
            TimeSpan lastActivityTime = m_challenge.elapsedTime;
            // The comparison is strict, so exactly one hour idle still shows waiting.
            bool resendDue = lastActivityTime > THRESHOLD_FOR_RESEND;
            if (m_challenge.isOwner)
            {
                // For the owner, every state except waiting-on-owner counts as waiting on the
                // opponent.
                bool waitingForOpponent = challengeState != DonjonChallenge.DonjonState.STATUS_WAITING_OWNER_PLAYER;
                ObjectHelper.SetActive(m_buttonPlay.gameObject, challengeState == DonjonChallenge.DonjonState.STATUS_WAITING_OWNER_PLAYER);
                ObjectHelper.SetActive(m_buttonAnswer.gameObject, false);
                // While waiting, exactly one of resend and waiting shows. For example, 2 hours
                // idle shows resend and 30 minutes shows waiting.
                ObjectHelper.SetActive(m_buttonResend.gameObject, waitingForOpponent && resendDue);
                ObjectHelper.SetActive(m_buttonWaiting.gameObject, waitingForOpponent && !resendDue);
            }
            else
            {
                // For a guest the roles flip. Answer shows in any state except waiting-on-owner,
                // and resend or waiting shows only when the owner has to move.
                bool waitingForOwner = challengeState == DonjonChallenge.DonjonState.STATUS_WAITING_OWNER_PLAYER;
                ObjectHelper.SetActive(m_buttonPlay.gameObject, false);
                ObjectHelper.SetActive(m_buttonAnswer.gameObject, !waitingForOwner);
                ObjectHelper.SetActive(m_buttonResend.gameObject, waitingForOwner && resendDue);
                ObjectHelper.SetActive(m_buttonWaiting.gameObject, waitingForOwner && !resendDue);
            }
        }
    }

    private void showDeleted()
    {
        ObjectHelper.SetActive(m_buttonPlay.gameObject, false);
        ObjectHelper.SetActive(m_buttonAnswer.gameObject, false);
        ObjectHelper.SetActive(m_buttonResend.gameObject, false);
        ObjectHelper.SetActive(m_buttonWaiting.gameObject, false);
        // Every action button is hidden, leaving only the confirm-delete button and the deleted
        // label.
        ObjectHelper.SetActive(m_buttonDelete.gameObject, false);
        ObjectHelper.SetActive(m_buttonDeleteTest.gameObject, false);
        showDeleted(true);
    }

    private void showDeleted(bool visible)
    {
        ObjectHelper.SetActive(m_buttonConfirmDelete.gameObject, visible);
        ObjectHelper.SetActive(m_labelDeleted.gameObject, visible);
    }

    public void initRowForFriend(BrasaTiaPlayer iPlayerInfo, bool iUseAvatarNoCache)
    {
        PlayerInfo = iPlayerInfo;
        m_labelName.text = PlayerInfo.Facebook.GetDisplayName();
        ObjectHelper.SetActive(m_labelVictories.gameObject, false);
        ObjectHelper.SetActive(m_buttonPlay.gameObject, true);
        ObjectHelper.SetActive(m_buttonAnswer.gameObject, false);
        ObjectHelper.SetActive(m_buttonResend.gameObject, false);
        ObjectHelper.SetActive(m_buttonWaiting.gameObject, false);
        ObjectHelper.SetActive(m_buttonDelete.gameObject, false);
        ObjectHelper.SetActive(m_buttonDeleteTest.gameObject, false);
        showDeleted(false);
        if (iUseAvatarNoCache)
        {
            MenuInterfaceManager.avatarCache.LoadIntoTextureWithSpinner(PlayerInfo.Facebook.PictureUrl, m_textureAvatar, m_spriteSpinnerAvatar);
        }
        else
        {
            MenuInterfaceManager.avatarCache.LoadWithSpinner(PlayerInfo.Facebook.PictureUrl, m_textureAvatar, m_spriteSpinnerAvatar);
        }
    }

    private void onButtonPlayClicked()
    {
        // m_challenge is null for rows set up only through initRowForFriend, so play starts a new
        // challenge against that friend.
        if (m_challenge == null)
        {
            MDonjonCreateGame.CreateChallenge(PlayerInfo);
        }
        else
        {
            SingletonMonoBehaviour<ApplicationManager>.Instance.showDonjonChallengeSummary(new FixedChallengeProvider(m_challenge));
        }
    }

    private void onButtonAnswerClicked()
    {
        // The order of checks matters. A complete challenge is answered with a new challenge built
        // from it, before the previous summary is looked at. Otherwise a valid previous summary
        // goes to the reward screen first, and only then does the challenge summary open.
        if (m_challenge.state == DonjonChallenge.DonjonState.STATUS_COMPLETE)
        {
            MDonjonCreateGame.CreateChallenge(m_challenge);
        }
        else if (m_challenge.previousChallengeSummary.isValid())
        {
            displayPreviousResult(m_challenge);
        }
        else
        {
            SingletonMonoBehaviour<ApplicationManager>.Instance.showDonjonChallengeSummary(new FixedChallengeProvider(m_challenge));
        }
    }

    private void displayPreviousResult(DonjonChallenge donjonChallenge)
    {

            SingletonMonoBehaviour<ApplicationManager>.Instance.showPreviousChallengeReward(donjonChallenge);
    }



    private void onButtonDeleteClicked()
    {
        SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceDonjon.donjonLobby.deleteChallenge(m_challenge);
    }

    private void onButtonResendClicked()
    {
        // Disabled at once so one click sends only one nudge. initRowForChallenge turns it back
        // on.
        m_buttonResend.GetComponent<UIButton>().isEnabled = false;
        sendFBNudge();
        m_donjonLobby.sendGameServerNudge(m_challenge);
        SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.NUDGE_DONJON_CHALLENGE, m_challenge);
    }

    private void sendFBNudge()
    {
        // The message is localized with the local player's display name as its only argument.
        string message = Localizer.Get("donjon.lobby.nudge", new object[1]
        {
            GameManager.localPlayer.playerStatic.Facebook.GetDisplayName()
        });
        FacebookShare.DialogSendAppRequestToFriend(PlayerInfo.Facebook.FacebookId, message, FacebookShare.RequestDonjonNudge);
    }
}
