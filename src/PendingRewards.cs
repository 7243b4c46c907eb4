/*
 * Keeps a running total of coins granted but not yet shown, and saves it in PlayerPrefsStore under
 * one key. Init loads the saved total. UpdatePendingRewards adds to it and saves it.
 * CheckAndDisplayPendingRewards shows a reward popup, dispatches a coins-gained analytics event,
 * and clears the total.
 */
using brasatia.statistics.mission.missions.description;
using UnityEngine;

public static class PendingRewards
{
    private const string PendingCoinsKey = "PREF_REWARD_PENDING_COINS";
    private static int pendingCoins = 0;

    /// <summary>
    /// Call this before any update; otherwise the first UpdatePendingRewards starts from 0 and
    /// overwrites the stored total.
    /// </summary>
    public static void Init()
    {
        pendingCoins = PlayerPrefsStore.GetInt(PendingCoinsKey, 0);
    }

    public static void UpdatePendingRewards(int iAmount)
    {
        pendingCoins += iAmount;
        PlayerPrefsStore.SetInt(PendingCoinsKey, pendingCoins);
    }

    public static void CheckAndDisplayPendingRewards()
    {
        // Any nonzero total, negative included, triggers the popup.
        if (pendingCoins != 0)
        {
            SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showRewardPopup(Localizer.Get("donjon.summary.goal.reward"), Localizer.Get("popup.reward.coins.message"), pendingCoins);
            SingletonMonoBehaviour<brasatia.analytics.ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(brasatia.analytics.ApplicationAnalyticsEvent.COINS_GAINED, new CoinsGainedData(brasatia.analytics.CoinsGainedSource.BACK_OFFICE, pendingCoins));
            pendingCoins = 0;
            // Adding 0 after zeroing writes the cleared total to storage, so the popup does not
            // show again after a restart.
            UpdatePendingRewards(0);
        }
    }
}
