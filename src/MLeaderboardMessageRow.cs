/*
 * Shows one gift request in the leaderboard message center. initRow stores the owning center, the
 * sending player and the Facebook app request, then fills in the sender's name and picture.
 * Accepting sends a Graph API DELETE for that request. onDeleteAppRequestFinished then calls
 * onGiftRequestSuccess, which grants a random reward and removes the row after three seconds, or
 * onGiftRequestFailed, which restores the accept button so the user can retry.
 */
using UnityEngine;
using System.Collections;
using brasatia.analytics;

public class MLeaderboardMessageRow : MonoBehaviour
{
    [SerializeField] private UILabel m_labelMessage;
    [SerializeField] private UISprite m_spriteSpinner;
    [SerializeField] private UISprite m_spriteGift;
    [SerializeField] private UISprite m_giftSpinner;
    [SerializeField] private UIImageButtonCustom m_buttonAccept;
    [SerializeField] private UITexture m_textureProfile;

    private MLeaderboardMessageCenter mMessageCenter;
    private LocalPlayer mLeaderboardParticipant;
    private FacebookAppRequest mGiftAppRequest;

    public FacebookAppRequest GiftRequest {
        get {
            return mGiftAppRequest;
        }
    }

    /// <summary>
    /// Must run before any click, because later handlers read the stored center, player and
    /// request. It also resets the row to waiting: gift icon and gift spinner hidden, accept button
    /// shown.
    /// </summary>
    public void initRow(MLeaderboardMessageCenter iMessageCenter, LocalPlayer iLeaderboardParticipant, FacebookAppRequest iGiftAppRequest) {
        mMessageCenter = iMessageCenter;
        mGiftAppRequest = iGiftAppRequest;
        mLeaderboardParticipant = iLeaderboardParticipant;

        m_labelMessage.text = mLeaderboardParticipant.Player.Facebook.GetDisplayName() + " " + Localizer.Get("leaderboard.invite.sendGiftMessage");

        ObjectHelper.SetActive(m_spriteGift.gameObject, false);
        ObjectHelper.SetActive(m_giftSpinner.gameObject, false);
        ObjectHelper.SetActive(m_buttonAccept.gameObject, true);

        MenuInterfaceManager.avatarCache.LoadWithSpinner(mLeaderboardParticipant.Player.Facebook.PictureUrl, m_textureProfile, m_spriteSpinner);
    }

    private void onAcceptButtonClicked() {
        // The button is swapped for the spinner before the request goes out, so it cannot be
        // pressed again while the DELETE is pending.
        ObjectHelper.SetActive(m_giftSpinner.gameObject, true);
        ObjectHelper.SetActive(m_buttonAccept.gameObject, false);

        deleteAppRequest();
    }

    private void onGiftRequestSuccess() {
        // The thresholds add up to these odds: below 0.4 gives 150 coins (40%), then 300 coins
        // (25%), head start (20%), XP potion (3%), resurrection (2%), and cannon blast for the
        // last 10%. For example, 0.87 is past 0.85 but below 0.88, so it gives an XP potion.
        float randomValue = Random.Range(0.0f, 1.0f);
        string giftSpriteName;
        string giftMessage;
        GiftType giftType;

        if(randomValue < 0.4f) {
            GameManager.localPlayer.wallet.AddCoins(150);
            giftMessage = Localizer.Get("leaderboard.message.gift.coins", 150);
            giftSpriteName = "icon_shop_coins_pack_buy_220000_coins";
            giftType = GiftType.COINS_150;
            // Only the coin branches also send COINS_GAINED; every branch sends GIFT_RECEIVED
            // below.
            ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.COINS_GAINED, new CoinsGainedData(CoinsGainedSource.MISTERY_GIFT, 150));
        } else if(randomValue < 0.65f) {
            GameManager.localPlayer.wallet.AddCoins(300);
            giftMessage = Localizer.Get("leaderboard.message.gift.coins", 300);
            giftSpriteName = "icon_shop_coins_pack_buy_220000_coins";
            giftType = GiftType.COINS_300;
            ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.COINS_GAINED, new CoinsGainedData(CoinsGainedSource.MISTERY_GIFT, 300));
        } else if(randomValue < 0.85f) {
            RunnerSingleton.Instance.HeadStartItem.Add(1);
            giftMessage = Localizer.Get("leaderboard.message.gift.item0");
            giftSpriteName = "icon_inventory_headstart_small";
            giftType = GiftType.HEAD_START;
        } else if(randomValue < 0.88f) {
            RunnerSingleton.Instance.PotionXpItem.Add(1);
            giftMessage = Localizer.Get("leaderboard.message.gift.item1");
            giftSpriteName = "icon_inventory_potionxp_small";
            giftType = GiftType.POTION_XP;
        } else if(randomValue < 0.9f) {
            RunnerSingleton.Instance.ResurrectionItem.Add(1);
            giftMessage = Localizer.Get("leaderboard.message.gift.item2");
            giftSpriteName = "icon_inventory_resurrect_small";
            giftType = GiftType.RESURRECT;
        } else {
            RunnerSingleton.Instance.DeathCanonItem.Add(1);
            giftMessage = Localizer.Get("leaderboard.message.gift.item3");
            giftSpriteName = "icon_inventory_canonblast_small";
            giftType = GiftType.CANON_BLAST;
        }

        ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.GIFT_RECEIVED, new GiftInfo(giftType, mLeaderboardParticipant.Player.Facebook.FacebookId));

        m_labelMessage.text = giftMessage;
        m_spriteGift.spriteName = giftSpriteName;
        m_spriteGift.MakePixelPerfect();

        // The gift spinner is destroyed rather than hidden, so after a success the row only shows
        // its result until it is removed.
        ObjectHelper.Destroy(m_giftSpinner.gameObject);
        ObjectHelper.SetActive(m_spriteGift.gameObject, true);
        ObjectHelper.SetActive(m_buttonAccept.gameObject, false);

        // One accepted gift takes one unit off the gift badge.
        BadgeCounter.GiftBadgeCount--;

        StartCoroutine(waitAndDestroyMessageRow());
    }

    /// <summary>
    /// Puts the row back in its accept state for a retry and shows a two-second error popup.
    /// </summary>
    private void onGiftRequestFailed() {
        ObjectHelper.SetActive(m_giftSpinner.gameObject, false);
        ObjectHelper.SetActive(m_buttonAccept.gameObject, true);

        MenuInterfaceManager.Instance.showPopup(Localizer.Get("common.error.occured"), 2.0f);
    }

    private void deleteAppRequest() {
        Hashtable parameters = new Hashtable();
        // The delete uses the current Facebook access token. The URL is the build's Graph API
        // prefix followed by the request id.
        parameters.Add("access_token", Facebook.instance.accessToken);

        ServerRequest.DoRequest(this, "DELETE", BuildInfo.Current.graphApiPrefix + mGiftAppRequest.RequestId, parameters, onDeleteAppRequestFinished);
    }

    private IEnumerator waitAndDestroyMessageRow() {
        yield return new WaitForSeconds(3.0f);

        // The message center removes the row, not the row itself.
        mMessageCenter.removeMessageFromList(this);
    }

    /// <summary>
    /// The reply goes through three checks in order: transport failure, a Facebook error object in
    /// the body, and a body that must parse as the boolean true. Only true reaches
    /// onGiftRequestSuccess. Anything else, such as false or unparseable text, takes the failure
    /// path and is reported.
    /// </summary>
    private void onDeleteAppRequestFinished(string iOriginalURL, string iResult, bool iSuccess) {
        if(!iSuccess) {
            onGiftRequestFailed();
            Debug.LogError("Error deleting app request: " + iResult);
            ErrorMessageManager.Instance.ReportErrorToBackOffice("Error deleting app request: " + iResult + " - url: " + iOriginalURL);
            return;
        }

        FacebookError error = FacebookError.FromJson(iResult);
        if(error != null) {
            onGiftRequestFailed();
            Debug.LogError("Error deleting app request: " + error);
            ErrorMessageManager.Instance.ReportErrorToBackOffice("Error deleting app request", error);
        } else {
            bool deleted = false;
            if(!bool.TryParse(iResult, out deleted) || !deleted) {
                onGiftRequestFailed();
                ErrorMessageManager.Instance.ReportErrorToBackOffice("Error deleting app request: " + iResult + " - url: " + iOriginalURL);
            } else {
                onGiftRequestSuccess();
            }
        }
    }
}
