/*
 * Shows the game-over card for beating a friend: the friend's entry below and the local user's
 * above, each with leaderboard rank, medal, level, score, name and avatar. showInterface fills
 * both from the Friend set beforehand and posts an Open Graph "beat" story. Publish opens a dialog
 * to post on the friend's wall, and the Facebook dialog events, handled only while the object is
 * enabled, report success or failure in a popup.
 */
using Prime31;
using UnityEngine;

public class MGameOverOutstripFriend : MGameOverInterface
{
    // UI elements
    [SerializeField]
    private UISprite m_spriteMedal1Down;
    [SerializeField]
    private UISprite m_spriteMedal2Down;
    [SerializeField]
    private UISprite m_spriteMedal3Down;
    [SerializeField]
    private UISprite m_spriteMedalDefaultDown;
    [SerializeField]
    private UILabel m_labelNameDown;
    [SerializeField]
    private UILabel m_labelScoreDown;
    [SerializeField]
    private UILabel m_labelRankDown;
    [SerializeField]
    private UILabel m_labelLevelDown;
    [SerializeField]
    private UISprite m_spriteProfilSpinnerDown;
    [SerializeField]
    private UITexture m_textureProfilPictureDown = null;
    [SerializeField]
    private UISprite m_spriteMedal1Up;
    [SerializeField]
    private UISprite m_spriteMedal2Up;
    [SerializeField]
    private UISprite m_spriteMedal3Up;
    [SerializeField]
    private UISprite m_spriteMedalDefaultUp;
    [SerializeField]
    private UILabel m_labelNameUp;
    [SerializeField]
    private UILabel m_labelScoreUp;
    [SerializeField]
    private UILabel m_labelRankUp;
    [SerializeField]
    private UILabel m_labelLevelUp;
    [SerializeField]
    private UISprite m_spriteProfilSpinnerUp;
    [SerializeField]
    private UITexture m_textureProfilPictureUp = null;

    // Member variables
    private LocalPlayer m_friend;

    // Properties
    public LocalPlayer Friend
    {
        get { return m_friend; }
        set { m_friend = value; }
    }
    #region Functions

    public override void showInterface()
    {
        base.showInterface();
        initOutstripFriend();
    }

    public override void hideInterface()
    {
        base.hideInterface();

        // Stops any coroutines this behaviour is running once the screen is hidden.
        StopAllCoroutines();
    }

    #endregion

    #region Callback events

    private void onPublishButtonClicked()
    {
        FacebookShare.DialogPublishOnFriendWall(m_friend.Player.Facebook.FacebookId, Localizer.Get("gameover.outstripFriend.publishName"), Localizer.Get("gameover.outstripFriend.publishCaption"), "publish_beat_profile.jpg", FacebookShare.BeatFriend);
    }

    private void onNextButtonClicked()
    {
        SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGameOver.onNextButtonPressed();
    }

    #endregion

    #region Private functions

    private void initOutstripFriend()
    {
        // Friend
        int friendRank = getUserRank(m_friend.Player.Facebook.FacebookId);

        ObjectHelper.SetActive(m_spriteMedal1Down.gameObject, friendRank == 1);
        ObjectHelper.SetActive(m_spriteMedal2Down.gameObject, friendRank == 2);
        ObjectHelper.SetActive(m_spriteMedal3Down.gameObject, friendRank == 3);
        // Ranks 1 to 3 show their medal; above 3 the default medal and a numeric label show. A
        // rank of -1 (not on the leaderboard) matches none of these, so all four stay hidden,
        // although the label text is still set.
        ObjectHelper.SetActive(m_spriteMedalDefaultDown.gameObject, friendRank > 3);
        ObjectHelper.SetActive(m_labelRankDown.gameObject, friendRank > 3);

        m_labelRankDown.text = friendRank.ToString();
        m_labelLevelDown.text = m_friend.Stats.Level.ToString();
        m_labelScoreDown.text = m_friend.Stats.Score.ToString();
        LabelUtility.SetText(m_labelNameDown, m_friend.Player.Facebook.GetDisplayName().ToString(), true);
        MenuInterfaceManager.avatarCache.LoadWithSpinner(m_friend.Player.Facebook.PictureUrl, m_textureProfilPictureDown, m_spriteProfilSpinnerDown);

        // User
        int userRank = getUserRank(GameManager.localPlayer.playerStatic.Facebook.FacebookId);

        ObjectHelper.SetActive(m_spriteMedal1Up.gameObject, userRank == 1);
        ObjectHelper.SetActive(m_spriteMedal2Up.gameObject, userRank == 2);
        ObjectHelper.SetActive(m_spriteMedal3Up.gameObject, userRank == 3);
        ObjectHelper.SetActive(m_spriteMedalDefaultUp.gameObject, userRank > 3);
        ObjectHelper.SetActive(m_labelRankUp.gameObject, userRank > 3);

        m_labelRankUp.text = userRank.ToString();
        // The user's level and score come from the local player's stats, while the friend's come
        // from the Friend object.
        m_labelLevelUp.text = GameManager.localPlayer.playerStat.Level.ToString();
        m_labelScoreUp.text = GameManager.localPlayer.playerStat.Score.ToString();
        LabelUtility.SetText(m_labelNameUp, GameManager.localPlayer.playerStatic.Facebook.GetDisplayName().ToString(), true);
        MenuInterfaceManager.avatarCache.LoadWithSpinner(GameManager.localPlayer.playerStatic.Facebook.PictureUrl, m_textureProfilPictureUp, m_spriteProfilSpinnerUp);

        openGraphBeatFriend(m_friend.Player.Facebook.FacebookId);
    }

    // Return overall rank
    private int getUserRank(string iFacebookID)
    {
        // Refresh overall rank
        SingletonMonoBehaviour<LeaderboardManager>.Instance.sortPlayers();
        for (int i = 0; i < SingletonMonoBehaviour<LeaderboardManager>.Instance.leaderboardParticipants.Count; ++i)
        {
            if (iFacebookID.Equals(SingletonMonoBehaviour<LeaderboardManager>.Instance.leaderboardParticipants[i].Player.Facebook.FacebookId))
            {
                return i + 1;
            }
        }

        // -1 when the id is not among the participants.
        return -1;
    }

    private void openGraphBeatFriend(string iFriendFacebookID)
    {
        System.Collections.Hashtable parameter = new System.Collections.Hashtable();
        // The friend's id is sent as the profile parameter of the "beat" action.
        parameter.Add(FacebookShare.Profile, iFriendFacebookID);
        FacebookShare.PostOpenGraph(this, parameter, FacebookShare.Beat, Localizer.Get("common.game.description"));
    }

    #endregion

    #region Facebook dialog callbacks

    void OnEnable()
    {
        // Added here and removed in OnDisable so that dialog results reach this screen only while
        // it is enabled and each handler is attached only once.
        FacebookManager.dialogCompletedWithUrlEvent += facebookDialogCompletedWithUrl;
        FacebookManager.dialogFailedEvent += facebookDialogFailed;
    }

    void OnDisable()
    {
        FacebookManager.dialogCompletedWithUrlEvent -= facebookDialogCompletedWithUrl;
        FacebookManager.dialogFailedEvent -= facebookDialogFailed;
    }

    private void facebookDialogCompletedWithUrl(string url)
    {
        // The popup appears only when the returned URL contains the friend's id; every URL is
        // logged.
        if (url.Contains(m_friend.Player.Facebook.FacebookId))
        {
            SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("gameover.outstripFriend.publishSent"));
        }

        Debug.Log("facebookDialogCompletedWithUrl: " + url);
    }

    private void facebookDialogFailed(P31Error error)
    {
        // Failures show a popup with the error text, write it to the log and report it to the back
        // office.
        SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("common.error.occured") + "\n" + error);
        Debug.Log("facebookDialogFailed: "	+ error);
        SingletonMonoBehaviour<ErrorMessageManager>.Instance.ReportErrorToBackOffice(error.ToString());
    }
	
	#endregion
}
