/*
 * Runs the free-coins panel of the shop. It offers a one-time coin reward for visiting each of two
 * social pages, a 250-coin reward for finishing a video ad, and two handlers that grant coins or
 * items unconditionally. Awake sets the ad space name and removes the video row, and OnEnable and
 * OnDisable add and remove the same three ad event handlers. init, called from the coin shop's
 * refresh, starts an ad fetch and redraws the social rows from stored preferences. adReceived, set
 * by the ad events, decides whether the video button shows an ad or fetches again.
 */
using System;
using System.Collections;
using UnityEngine;

public class MShopCoinsFreeCoins : MonoBehaviour
{
	private void Awake()
	{
		// The ad space name is static but assigned only here, so it stays null until an instance
		// has woken.
		MShopCoinsFreeCoins.PRODUCTION_SPACE_FLURRY = "BrasaTiaCastleRun_Android_VideoHook";
		UnityEngine.Object.Destroy(this.m_flurryVideoRow.gameObject);
	}

	private void OnEnable()
	{
		FlurryAndroidManager.spaceDidReceiveAdEvent += this.spaceDidReceiveAdEvent;
		FlurryAndroidManager.spaceDidFailToReceiveAdEvent += this.spaceDidFailToReceiveAdEvent;
		FlurryAndroidManager.onVideoCompletedEvent += this.videoDidFinishEvent;
	}

	private void OnDisable()
	{
		FlurryAndroidManager.spaceDidReceiveAdEvent -= this.spaceDidReceiveAdEvent;
		FlurryAndroidManager.spaceDidFailToReceiveAdEvent -= this.spaceDidFailToReceiveAdEvent;
		FlurryAndroidManager.onVideoCompletedEvent -= this.videoDidFinishEvent;
	}

	public void init()
	{
		FlurryAndroid.fetchAdsForSpace(MShopCoinsFreeCoins.PRODUCTION_SPACE_FLURRY, FlurryAdPlacement.FullScreen);
		this.initSocialGetCoinsPanel();
	}

	/// <summary>
	/// Each social row follows one stored bool: false shows the offer text and the free label, and
	/// true shows the done text and the check sprite.
	/// </summary>
	private void initSocialGetCoinsPanel()
	{
		bool flag = PlayerPrefsStore.GetBool(MShopCoinsFreeCoins.PREF_FACEBOOK_PAGE_LIKED, false);
		this.m_labelFacebookDescription.text = ((!flag) ? Localizer.Get("shop.coins.like.facebook.description") : Localizer.Get("shop.coins.like.facebook.done.description"));
		ObjectHelper.SetActive(this.m_spriteFacebookCheck.gameObject, flag);
		ObjectHelper.SetActive(this.m_labelFacebookFree.gameObject, !flag);
		bool flag2 = PlayerPrefsStore.GetBool(MShopCoinsFreeCoins.PREF_TWITTER_FOLLOWED, false);
		this.m_labelTwitterDescription.text = ((!flag2) ? Localizer.Get("shop.coins.follow.twitter.description") : Localizer.Get("shop.coins.follow.twitter.done.description"));
		ObjectHelper.SetActive(this.m_spriteTwitterCheck.gameObject, flag2);
		ObjectHelper.SetActive(this.m_labelTwitterFree.gameObject, !flag2);
	}

	private void onVisitFacebookButtonClicked()
	{
		this.startVisitingWebPage("https://www.facebook.example/pages/game-fan-page", MShopCoinsFreeCoins.PREF_FACEBOOK_PAGE_LIKED, brasatia.analytics.CoinsGainedSource.FAN_PAGE);
	}

	private void onFollowTwitterButtonClicked()
	{
		this.startVisitingWebPage("https://twitter.example/gamestudio", MShopCoinsFreeCoins.PREF_TWITTER_FOLLOWED, brasatia.analytics.CoinsGainedSource.TWITTER);
	}

	/// <summary>
	/// The web view opens on every click, but the reward is scheduled only the first time. The
	/// preference is set right away rather than when the coins arrive, so a second click during the
	/// one-second wait schedules nothing.
	/// </summary>
	private void startVisitingWebPage(string iURL, string iPreferenceKey, brasatia.analytics.CoinsGainedSource gainedSource)
	{
		EtceteraAndroid.showWebView(iURL);
		bool flag = PlayerPrefsStore.GetBool(iPreferenceKey, false);
		if (!flag)
		{
			base.StartCoroutine(this.waitAndGiveCoinsCoroutine(1000, gainedSource));
			PlayerPrefsStore.SetBool(iPreferenceKey, true);
		}
	}

	/// <summary>
	/// After one second, it records the gain for analytics, credits the wallet, shows the reward
	/// popup with the amount, then redraws the rows so the check sprite appears.
	/// </summary>
	private IEnumerator waitAndGiveCoinsCoroutine(int iAmount, brasatia.analytics.CoinsGainedSource gainedSource)
	{
		yield return new WaitForSeconds(1f);
		SingletonMonoBehaviour<brasatia.analytics.ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(brasatia.analytics.ApplicationAnalyticsEvent.COINS_GAINED, new CoinsGainedData(gainedSource, iAmount));
		GameManager.localPlayer.wallet.AddCoins(iAmount);
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.coins.reward", new object[]
		{
			iAmount
		}));
		this.initSocialGetCoinsPanel();
		yield break;
	}

	/// <summary>
	/// With no ad received, it starts a new fetch and tells the player no video is available; a
	/// later received-ad event lets the next click display the ad.
	/// </summary>
	private void onWatchVideoClicked()
	{
		if (this.adReceived)
		{
			FlurryAndroid.displayAd(MShopCoinsFreeCoins.PRODUCTION_SPACE_FLURRY, FlurryAdPlacement.FullScreen, 1000L);
		}
		else
		{
			FlurryAndroid.fetchAdsForSpace(MShopCoinsFreeCoins.PRODUCTION_SPACE_FLURRY, FlurryAdPlacement.FullScreen);
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.coins.noVideo"));
		}
	}

	private void onTmpFreeCoinsClicked()
	{
		// Random.Range with int bounds excludes the maximum, so the grant is between 100000 and
		// 499999 coins.
		int num = UnityEngine.Random.Range(100000, 500000);
		GameManager.localPlayer.wallet.AddCoins(num);
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.coins.reward", new object[]
		{
			num
		}), 1f);
	}

	private void onTmpFreeItemsClicked()
	{
		SingletonMonoBehaviour<RunnerSingleton>.Instance.DeathCanonItem.Add(100);
		SingletonMonoBehaviour<RunnerSingleton>.Instance.HeadStartItem.Add(100);
		SingletonMonoBehaviour<RunnerSingleton>.Instance.PotionXpItem.Add(100);
		SingletonMonoBehaviour<RunnerSingleton>.Instance.ResurrectionItem.Add(100);
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup("All items +100", 1f);
	}

	private void spaceDidReceiveAdEvent(string space)
	{
		this.adReceived = true;
		UnityEngine.Debug.Log("spaceDidReceiveAdEvent: " + space);
	}

	private void spaceDidFailToReceiveAdEvent(string space)
	{
		this.adReceived = false;
		UnityEngine.Debug.Log("spaceDidFailToReceiveAdEvent: " + space);
	}

	private void videoDidFinishEvent(string spaceName)
	{
		UnityEngine.Debug.Log("Finished video: " + spaceName);
		// Finished videos from other ad spaces are ignored. Only this shop's space grants 250
		// coins, which are recorded for analytics with the video source.
		if (spaceName.Equals(MShopCoinsFreeCoins.PRODUCTION_SPACE_FLURRY))
		{
			GameManager.localPlayer.wallet.AddCoins(250);
			SingletonMonoBehaviour<brasatia.analytics.ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(brasatia.analytics.ApplicationAnalyticsEvent.COINS_GAINED, new CoinsGainedData(brasatia.analytics.CoinsGainedSource.FLURRY_VIDEO, 250));
			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.showPopup(Localizer.Get("shop.coins.reward", new object[]
			{
				250
			}), 2f);
		}
	}

	private const string PREF_FACEBOOK_PAGE_LIKED = "PREF_FACEBOOK_PAGE_LIKED";

	private const string PREF_TWITTER_FOLLOWED = "PREF_TWITTER_FOLLOWED";

	private static string PRODUCTION_SPACE_FLURRY;

	[SerializeField]
	private UILabel m_labelFacebookDescription;

	[SerializeField]
	private UISprite m_spriteFacebookCheck;

	[SerializeField]
	private UILabel m_labelFacebookFree;

	[SerializeField]
	private UILabel m_labelTwitterDescription;

	[SerializeField]
	private UISprite m_spriteTwitterCheck;

	[SerializeField]
	private UILabel m_labelTwitterFree;

	[SerializeField]
	private Transform m_flurryVideoRow;

	private bool adReceived;
}
