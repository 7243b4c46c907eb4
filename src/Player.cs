/*
 * Holds the local player's profile, stats, wallet and boost levels, saved in preferences under
 * fixed keys and read back by load. Setters reconcile local values with server and Facebook data.
 * Most of them only raise a value or skip an unchanged one, and several also post the local value
 * to the server when it is the higher one. Server calls go through ServerRequest with a
 * MonoBehaviour executor and are skipped while no server id is known. Purchases and the one-time
 * Facebook link reward credit the wallet.
 */
using System;
using System.Collections;
using UnityEngine;
using brasatia.analytics;
using brasatia.managers.inApp;
using brasatia.statistics.core;

public class Player
{
	public readonly CoinWallet wallet;

	public readonly PlayerBoostLevels boostLevels;


	private BrasaTiaPlayer mPlayerStatic;
	public BrasaTiaPlayer playerStatic
	{
		get { return mPlayerStatic; }
		set { mPlayerStatic = value; }
	}

	private LeaderboardEntry mPlayerStat;
	public LeaderboardEntry playerStat
	{
		get { return mPlayerStat; }
		set { mPlayerStat = value; }
	}

	private string mPlayerGender;
	public string playerGender
	{
		get { return mPlayerGender; }
		set { mPlayerGender = value; }
	}

	private int mPlayerAge;
	public int playerAge
	{
		get { return mPlayerAge; }
		set { mPlayerAge = value; }
	}

	public Player()
	{
		wallet = new CoinWallet();
		boostLevels = new PlayerBoostLevels();
		mPlayerStatic = new BrasaTiaPlayer();
		mPlayerStat = new LeaderboardEntry();
		mPlayerGender = string.Empty;
		// int.MinValue marks an unknown age; setLocalPlayerFromFacebookMe skips an incoming age
		// equal to it.
		mPlayerAge = int.MinValue;
	}

	/// <summary>
	/// Every server call below checks this first, so nothing is sent until a server id has been
	/// stored.
	/// </summary>
	public bool hasServerAccount()
	{
		return !string.IsNullOrEmpty(mPlayerStatic.ServerId);
	}

	public bool hasFacebookAccount()
	{
		return !string.IsNullOrEmpty(mPlayerStatic.Facebook.FacebookId);
	}

	/// <summary>
	/// True once the game server has answered a Facebook login of this player.
	/// </summary>
	public bool hasFacebookLinkedAccount()
	{
		return PlayerPrefsStore.GetBool("PREF_PLAYER_FB_LINKED", false);
	}

	public void setFacebookLinkedAccount()
	{
		PlayerPrefsStore.SetBool("PREF_PLAYER_FB_LINKED", true);
	}

	public LocalPlayer getLocalParticipant()
	{
		// Builds a new LocalPlayer flagged as local on each call, passing in the current profile
		// and stats objects.
		return new LocalPlayer(true, mPlayerStatic, mPlayerStat);
	}
	
	public void load()
	{
		// Missing keys leave ids and names null, the level at 1, and scores, medals and age at
		// zero.
		mPlayerStatic.ServerId = PlayerPrefsStore.GetString("PREF_PLAYER_SERVER_ID", null);
		mPlayerStatic.Facebook.FacebookId = 	PlayerPrefsStore.GetString("PREF_PLAYER_FB_ID", null);
		mPlayerStatic.Facebook.FirstName = PlayerPrefsStore.GetString("PREF_PLAYER_FIRST_NAME", null);
		mPlayerStatic.Facebook.LastName = PlayerPrefsStore.GetString("PREF_PLAYER_LAST_NAME", null);

		mPlayerStat.Score = PlayerPrefsStore.GetInt("PREF_PLAYER_SCORE", 0);
		mPlayerStat.Level = PlayerPrefsStore.GetInt("PREF_PLAYER_LEVEL", 1);
		mPlayerStat.Highscore = PlayerPrefsStore.GetInt("PREF_PLAYER_HIGH_SCORE", 0);
		mPlayerStat.MedalGoldCount = PlayerPrefsStore.GetInt("PREF_PLAYER_MEDAL_GOLD", 0);
		mPlayerStat.MedalSilverCount = PlayerPrefsStore.GetInt("PREF_PLAYER_MEDAL_SILVER", 0);
		mPlayerStat.MedalBronzeCount = PlayerPrefsStore.GetInt("PREF_PLAYER_MEDAL_BRONZE", 0);
		mPlayerStat.Vanity = PlayerPrefsStore.GetString("PREF_PLAYER_VANITY_BEST_SCORE", string.Empty);

		mPlayerGender = PlayerPrefsStore.GetString("PREF_PLAYER_GENDER", null);
		mPlayerAge = PlayerPrefsStore.GetInt("PREF_PLAYER_AGE", 0);

		wallet.LoadCoins();
		boostLevels.Load();
	}

	/// <summary>
	/// Sets the local player from facebook me result.
	/// </summary>
	/// <param name="iFacebookMe">I facebook me.</param>
	public void setLocalPlayerFromFacebookMe(FacebookMe iFacebookMe)
	{
		if (iFacebookMe == null)
			return;

		// Each field replaces the stored one only when Facebook returned a value, so an empty
		// field never erases saved data.
		if (!string.IsNullOrEmpty(iFacebookMe.Id))
		{
			mPlayerStatic.Facebook.FacebookId = iFacebookMe.Id;
			PlayerPrefsStore.SetString("PREF_PLAYER_FB_ID", mPlayerStatic.Facebook.FacebookId);
		}

		if (!string.IsNullOrEmpty(iFacebookMe.FirstName))
		{
			mPlayerStatic.Facebook.FirstName = iFacebookMe.FirstName;
			PlayerPrefsStore.SetString("PREF_PLAYER_FIRST_NAME", mPlayerStatic.Facebook.FirstName);
		}

		if (!string.IsNullOrEmpty(iFacebookMe.LastName))
		{
			mPlayerStatic.Facebook.LastName = iFacebookMe.LastName;
			PlayerPrefsStore.SetString("PREF_PLAYER_LAST_NAME", mPlayerStatic.Facebook.LastName);
		}

		// Age and gender are also handed to ShopUtilities when present.
		if (iFacebookMe.Age > int.MinValue)
		{
			playerAge = iFacebookMe.Age;
			PlayerPrefsStore.SetInt("PREF_PLAYER_AGE", playerAge);
			ShopUtilities.SetAge(playerAge);
		}

		if (!string.IsNullOrEmpty(iFacebookMe.Gender))
		{
			playerGender = iFacebookMe.Gender;
			PlayerPrefsStore.SetString("PREF_PLAYER_GENDER", playerGender);
			ShopUtilities.SetGender(iFacebookMe.Gender);
		}
	}

	public void sendLevelToServer(MonoBehaviour iExecutor, int iLevel)
	{
		if (!hasServerAccount())
			return;

		Hashtable requestParams = new Hashtable();
		requestParams.Add("nid", mPlayerStatic.ServerId);
		requestParams.Add("level", iLevel);
		requestParams.Add("coins", wallet.TotalCoins);
		requestParams.Add("key", mPlayerStatic.ServerId + BuildInfo.Current.bundleIdentifier + mPlayerStatic.ServerId);
		ServerRequest.DoServerRequest(iExecutor, "api/update/profile", requestParams, null);
	}

	private void sendScoreToServer(MonoBehaviour iExecutor, int iScore)
	{
		if (!hasServerAccount())
			return;

		Hashtable requestParams = new Hashtable();
		requestParams.Add("nid", mPlayerStatic.ServerId);
		requestParams.Add("score", iScore);
		requestParams.Add("vanity", SingletonMonoBehaviour<RunnerSingleton>.Instance.CurrentHeroSetup.SelectedVanity.Key);
		// Unlike the level request, this one has a callback, and that callback writes the server's
		// score back locally.
		requestParams.Add("key", mPlayerStatic.ServerId + BuildInfo.Current.bundleIdentifier + iScore);
		ServerRequest.DoServerRequest(iExecutor, "api/update/leaderboard/score", requestParams, onSendScoreFinished);
	}

	private void onSendScoreFinished(JsonServerResult iServerResult)
	{
		// Request failed
		if (iServerResult.HasError)
		{
			Debug.LogError("Request failed : " + iServerResult.ErrorMessage);
			SingletonMonoBehaviour<ErrorMessageManager>.Instance.ReportErrorToBackOffice("request failed", iServerResult);
			return;
		}

		ScoreData result = ScoreData.Parse(iServerResult.RawJson);
		// Uses the private setter, which skips only equal values, so the server's answer can lower
		// the local score.
		setLocalPlayerScore(result.Score);
	}

	public void setLocalPlayerFromLeaderboardJSONResult(MonoBehaviour iExecutor, LocalPlayer iLocalPlayer)
	{
		// Medal counts and the vanity value take the server's value whether it is higher or lower;
		// level, high score and score are reconciled in both directions below.
		setLocalPlayerServerIDFromResult(iLocalPlayer.Player.ServerId);

		// Set local player medal gold
		setLocalPlayerMedalGold(iLocalPlayer.Stats.MedalGoldCount);

		// Set local player medal silver
		setLocalPlayerMedalSilver(iLocalPlayer.Stats.MedalSilverCount);
		
		// Set local player medal bronze
		setLocalPlayerMedalBronze(iLocalPlayer.Stats.MedalBronzeCount);

		// Set local player high score
		setLocalPlayerHighScore(iExecutor, iLocalPlayer.Stats.Highscore);

		// Set vanity best score
		setVanityBestScore(iLocalPlayer.Stats.Vanity);

		// Set local player level : client higher
		if (iLocalPlayer.Stats.Level < playerStat.Level)
		{
			// With a server level of 4 and a local level of 6, level 6 is posted; with a server
			// level of 7 against a local 6, the local level rises to 7 and XP is set to match;
			// equal levels do nothing.
			sendLevelToServer(iExecutor, playerStat.Level);
		}
		// Set local player level : server higher
		else if (iLocalPlayer.Stats.Level > playerStat.Level)
		{
			setLocalPlayerLevel(iLocalPlayer.Stats.Level);
			XpProgression.SetXpFromLevel(iLocalPlayer.Stats.Level);
		}

		// Set local player score : set zero
		if(iLocalPlayer.Stats.Score == 0)
		{
			// A server score of 0 wins even over a higher local score. Otherwise, with a local
			// score of 150, a server score of 120 posts 150 and a server score of 200 sets the
			// local score to 200.
			resetScore();
		}
		// Set local player score : client higher
		else if (iLocalPlayer.Stats.Score < playerStat.Score)
		{
			sendScoreToServer(iExecutor, playerStat.Score);
		}
		// Set local player score : server higher
		else if (iLocalPlayer.Stats.Score > playerStat.Score)
		{
			setLocalPlayerScore(iLocalPlayer.Stats.Score);
		}
	}

	public void setLocalPlayerServerIDFromResult(string iServerID)
	{
		if (string.IsNullOrEmpty(iServerID))
			return;

		// Skip if already set
		if (mPlayerStatic.ServerId == iServerID)
			return;

		mPlayerStatic.ServerId = iServerID;
		PlayerPrefsStore.SetString("PREF_PLAYER_SERVER_ID", iServerID);
	}

	private void setLocalPlayerLevel(int iLevel)
	{
		// Skip if lower or equal
		if (playerStat.Level >= iLevel)
			return;

		// Only increases reach this point, and each one raises analytics and statistics LEVEL_UP
		// events with the new level.
		playerStat.Level = iLevel;
		PlayerPrefsStore.SetInt("PREF_PLAYER_LEVEL", iLevel);
		SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.LEVEL_UP, iLevel);
		SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.LEVEL_UP, iLevel);
	}

	public void setLocalPlayerLevel(MonoBehaviour iExecutor, int iLevel)
	{
		// Skip if lower or equal
		if (playerStat.Level >= iLevel)
			return;

		// The guard is repeated here, so the server is told about a real increase only.
		setLocalPlayerLevel(iLevel);
		sendLevelToServer(iExecutor, iLevel);
	}

	private void setLocalPlayerScore(int iScore)
	{
		// Skip if equal
		if (playerStat.Score == iScore)
			return;

		playerStat.Score = iScore;
		PlayerPrefsStore.SetInt("PREF_PLAYER_SCORE", iScore);
	}
	
	public void setLocalPlayerScore(MonoBehaviour iExecutor, int iScore)
	{
		// Skip if equal
		if (playerStat.Score == iScore)
			return;

		// Set local player score if higher than recorded
		if(playerStat.Score < iScore)
		{
			// With score 100 and high score 150, a call with 180 sets and posts the score 180, and
			// the high score then becomes 180; a call with 90 changes nothing.
			setLocalPlayerScore(iScore);
			sendScoreToServer(iExecutor, iScore);
		}
		
		// Set local player high score if higher than recorded
		if(playerStat.Score > playerStat.Highscore)
		{
			setLocalPlayerHighScore(playerStat.Score);
		}
	}

	private void setLocalPlayerHighScore(MonoBehaviour iExecutor, int iHighscore)
	{
		// Synchronise score device and post online if higher than recorded
		if (playerStat.Highscore > iHighscore)
			sendScoreToServer(iExecutor, playerStat.Highscore);
		
		// A higher local high score is posted as a score first; the private overload then keeps
		// the larger value, so with a local 300 and a server 250 the high score stays 300.
		setLocalPlayerHighScore(iHighscore);
	}

	private void setLocalPlayerHighScore(int iHighscore)
	{
		// Set local player high score if higher than recorded
		if (playerStat.Highscore > iHighscore)
			return;

		// Equal values pass the guard and are written again.
		playerStat.Highscore = iHighscore;
		PlayerPrefsStore.SetInt("PREF_PLAYER_HIGH_SCORE", iHighscore);
	}

	private void setLocalPlayerMedalGold(int iMedalGoldCount)
	{
		// Skip if equal
		if (playerStat.MedalGoldCount == iMedalGoldCount)
			return;

		playerStat.MedalGoldCount = iMedalGoldCount;
		PlayerPrefsStore.SetInt("PREF_PLAYER_MEDAL_GOLD", iMedalGoldCount);
	}

	private void setLocalPlayerMedalSilver(int iMedalSilverCount)
	{
		// Skip if equal
		if (playerStat.MedalSilverCount == iMedalSilverCount)
			return;

		playerStat.MedalSilverCount = iMedalSilverCount;
		PlayerPrefsStore.SetInt("PREF_PLAYER_MEDAL_SILVER", iMedalSilverCount);
	}

	private void setLocalPlayerMedalBronze(int iMedalBronzeCount)
	{
		// Skip if equal
		if (playerStat.MedalBronzeCount == iMedalBronzeCount)
			return;

		playerStat.MedalBronzeCount = iMedalBronzeCount;
		PlayerPrefsStore.SetInt("PREF_PLAYER_MEDAL_BRONZE", iMedalBronzeCount);
	}

	private void setVanityBestScore(string iVanityBestScore)
	{
		// Skip if equal
		if (string.Equals(playerStat.Vanity, iVanityBestScore))
			return;

		playerStat.Vanity = iVanityBestScore;
		PlayerPrefsStore.SetString("PREF_PLAYER_VANITY_BEST_SCORE", iVanityBestScore);
	}

	public void reset()
	{
		// Unbind from FB
		mPlayerStatic.Facebook.FacebookId = string.Empty;
		// Only the Facebook id, the link flag, the server id and the score are cleared; names,
		// level, high score, medals and coins stay.
		PlayerPrefsStore.SetString("PREF_PLAYER_FB_ID", string.Empty);

		PlayerPrefsStore.SetBool("PREF_PLAYER_FB_LINKED", false);

		// Forget local server key
		mPlayerStatic.ServerId = string.Empty;
		PlayerPrefsStore.SetString("PREF_PLAYER_SERVER_ID", string.Empty);

		// Reset Score to 0
		resetScore();
	}
	
	public void resetScore()
	{
		// Called on a server score of 0 and when the end-of-tournament wait in LeaderboardManager
		// expires.
		playerStat.Score = 0;
		PlayerPrefsStore.SetInt("PREF_PLAYER_SCORE", 0);
	}

	public override string ToString()
	{
		return string.Format("[LocalPlayer: gender={0}, age={1}]\n{2}\n{3}", 
		                     new object[] { this.playerGender, this.playerAge, playerStatic, playerStat });
	}

	public void applyFirstFacebookLinkReward()
	{
		// Check if this is the first time that this player links its game with a facebook account.
		// In this case we should grant him the reward by adding 10 000 coins
		if(!PlayerPrefsStore.GetBool("PREF_FACEBOOK_CONNECTION_REWARD_GIVEN", false))
		{
			// Set to true the PREF_FACEBOOK_CONNECTION_REWARD_GIVEN preference to avoid granting multiple time this reward
			PlayerPrefsStore.SetBool("PREF_FACEBOOK_CONNECTION_REWARD_GIVEN", true);

			// The flag is saved before the coins are added, so 10000 coins are granted at most
			// once for a given set of saved preferences.
			SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.COINS_GAINED, new CoinsGainedData(CoinsGainedSource.FB_CONNECT, 10000));

			wallet.AddCoins(10000);
		}
	}
	
	public void applyPurchase(ShopProduct product)
	{
		if (product is CoinPackProduct) {
			CoinPackProduct productCurrency = (CoinPackProduct) product;
			int coinCount = productCurrency.CoinAmount;
			wallet.AddCoins(coinCount);
			SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>.Instance.dispatchEvent(ApplicationAnalyticsEvent.COINS_GAINED, new CoinsGainedData(CoinsGainedSource.PURCHASE, coinCount));
		}
		else if(product is DoubleCoinsProduct)
		{
			// Only a flag on the wallet changes; no coins are added and no analytics event is
			// sent.
			wallet.DoubleCoinsEnabled = true;
		} 
		else {
			// Any other product type throws, and the exception reaches the purchase callback
			// registered by GameManager.
			throw new Exception("Unknown product type : "+product);
		}
	}
}
