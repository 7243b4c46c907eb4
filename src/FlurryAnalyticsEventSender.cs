using brasatia.analytics;
using brasatia.managers.inApp;
using brasatia.model;
using brasatia.statistics.mission.missions.description;
using System.Collections.Generic;

/// <summary>
/// Sends events to Flurry under the names the older Flurry sender used; events that sender had no
/// name for are not sent.
/// </summary>
public class FlurryAnalyticsEventSender : AnalyticsEventsSender
{
	public void startSession()
	{
		FlurryPluginAndroid.startSession();
	}

	public void onLevelUp(int level)
	{
		FlurryPluginAndroid.logEvent("Level_up", new Dictionary<string, string>() { { "level", level.ToString() } }, false);
	}

	public void onCoinsSpent(int amount)
	{
		FlurryPluginAndroid.logEvent("Buy_Coins_Spent", new Dictionary<string, string>() { { "amount", amount.ToString() } }, false);
	}

	public void onCoinsGained(CoinsGainedData coinsGainedInfo)
	{
	}

	public void onLoggedOnFacebook()
	{
		FlurryPluginAndroid.logEvent("FB_connect", false);
	}

	public void onHeroBought(HeroType heroType, int level)
	{
	}

	public void onInventoryBonusBought(BoostItem item)
	{
	}

	public void onInventoryItemBought(ConsumableOffer item)
	{
	}

	public void onVanityBought(CostumeItem vanity)
	{
	}

	public void onQuestComplete(RewardLevel rewardLevel, string questName, int reward)
	{
	}

	public void onApplicationRatingAnswer(ApplicationRatingChoice choice)
	{
		FlurryPluginAndroid.logEvent("Rating_popup", new Dictionary<string, string>() { { "answer", choice.ToString() } }, false);
	}

	public void onGiftSent(string receiverID)
	{
		FlurryPluginAndroid.logEvent("Gift_sent", false);
	}

	public void onGiftReceived(GiftInfo giftInfo)
	{
	}

	public void onSendDonjonChallenge(DonjonChallenge donjonChallenge, DonjonCreateChallengeSource donjonCreationSource)
	{
		FlurryPluginAndroid.logEvent("Multi_Dungeon_Challenge_Sent", false);
	}

	public void onAnswerDonjonChallenge(DonjonChallenge donjonChallenge)
	{
	}

	public void onNudgeDonjonChallenge(DonjonChallenge donjonChallenge)
	{
	}

	public void onCreateDonjonChallenge(DonjonCreateChallengeSource source)
	{
	}

	public void onBuyInAppProductClicked(ShopProduct shopProduct)
	{
	}

	public void onBuyInAppProductConfirmed(ShopProduct shopProduct)
	{
	}

	public void onBuyInAppProductFailed(ShopProduct shopProduct)
	{
	}

	public void onBuyInAppProductCanceled(ShopProduct shopProduct)
	{
	}

	public void sendRunner()
	{
	}

	public void sendCoinRange(string range, int exactAmount)
	{
		FlurryPluginAndroid.logEvent("Coins_run_range", new Dictionary<string, string>() { { "range", range } }, false);
	}

	public void sendDistanceRange(string range, int exactAmount)
	{
		FlurryPluginAndroid.logEvent("Distance_run_range", new Dictionary<string, string>() { { "range", range } }, false);
	}

	public void sendGuardRange(string range, int exactAmount)
	{
	}

	public void onCashShield(int amount)
	{
	}

	public void onMiniGameEnd(WheelGainId wheelGainID)
	{
	}

	public void onPageVisited(AnalyticsPages page)
	{
		FlurryPluginAndroid.logEvent("Page_" + page.name, false);
	}

	public void onLoggedOnGameServer()
	{
	}

	public void onInventoryItemBoughtInGame(ConsumableInfo consumableInfo)
	{
	}

	public void onQuestSkipped(RewardLevel rewardLevel, string questName, int unlockPrice)
	{
	}

	public void onSendTotalCoins(int amount)
	{
	}
}
