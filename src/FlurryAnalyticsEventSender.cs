/*
 * Each AnalyticsEventsSender callback here either makes one or two FlurryPluginAndroid.logEvent
 * calls with a fixed event name, or has an empty body. An event with a parameter carries a
 * one-entry dictionary whose value comes from the call's argument, through ToString, a property or
 * a joined string. Every call passes false as its last argument. The class holds no state, so
 * calls may come in any order; sendRunner alone reads outside state, the hero currently set up in
 * RunnerSingleton.
 */
using brasatia.analytics;
using brasatia.managers.inApp;
using brasatia.model;
using brasatia.statistics.mission.missions.description;
using System.Collections.Generic;

/// <summary>
/// Sends events to Flurry under the names the older Flurry sender or AnalyticsScreenName gives them,
/// with the older sender's keys; events neither names are not sent.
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

	/// <summary>
	/// Nothing is reported to Flurry for this event; the empty body only fills the
	/// AnalyticsEventsSender contract, as do the other empty methods below.
	/// </summary>
	public void onCoinsGained(CoinsGainedData coinsGainedInfo)
	{
	}

	public void onLoggedOnFacebook()
	{
		FlurryPluginAndroid.logEvent("FB_connect", false);
	}

	public void onHeroBought(HeroType heroType, int level)
	{
		// Only WIZARD and ARCHER get their own event names; any other HeroType value is logged as
		// Buy_Knight.
		string eventId = heroType == HeroType.WIZARD ? "Buy_Wizard" : heroType == HeroType.ARCHER ? "Buy_Archer" : "Buy_Knight";
		FlurryPluginAndroid.logEvent(eventId, new Dictionary<string, string>() { { "level", level.ToString() } }, false);
	}

	public void onInventoryBonusBought(BoostItem item)
	{
		FlurryPluginAndroid.logEvent("Buy_Bonus", new Dictionary<string, string>() { { "bonus", item.Kind.ToString() } }, false);
	}

	public void onInventoryItemBought(ConsumableOffer item)
	{
		// A quantity above 1 is reported as a pack.
		string itemId = item.consumable.ItemType + (item.ItemCount > 1 ? "_pack" : string.Empty);
		// With ItemCount 3 the text is the ItemType's text plus "_pack"; with ItemCount 1, or 0,
		// the suffix is left off.
		FlurryPluginAndroid.logEvent("Buy_Inventory", new Dictionary<string, string>() { { "item", itemId } }, false);
	}

	public void onVanityBought(CostumeItem vanity)
	{
		FlurryPluginAndroid.logEvent("Buy_Vanity", new Dictionary<string, string>() { { "vanity", vanity.Key } }, false);
	}

	public void onQuestComplete(RewardLevel rewardLevel, string questName, int reward)
	{
		FlurryPluginAndroid.logEvent("Missions_completed", new Dictionary<string, string>() { { "mission", questName } }, false);
	}

	public void onApplicationRatingAnswer(ApplicationRatingChoice choice)
	{
		FlurryPluginAndroid.logEvent("Rating_popup", new Dictionary<string, string>() { { "answer", choice.ToString() } }, false);
	}

	public void onGiftSent(string receiverID)
	{
		// The receiver's id is not sent; the event carries only its name.
		FlurryPluginAndroid.logEvent("Gift_sent", false);
	}

	public void onGiftReceived(GiftInfo giftInfo)
	{
		FlurryPluginAndroid.logEvent("Gift_received", new Dictionary<string, string>() { { "type", giftInfo.Kind.ToString() } }, false);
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
		FlurryPluginAndroid.logEvent("Multi_Dungeon_Invite_Sent", new Dictionary<string, string>() { { "source", source.ToString() } }, false);
	}

	public void onBuyInAppProductClicked(ShopProduct shopProduct)
	{
		// The four purchase-step events below share the key product with the store's product id,
		// so the steps of one purchase carry the same value.
		FlurryPluginAndroid.logEvent("IAP_buy_click", new Dictionary<string, string>() { { "product", shopProduct.StoreProductId } }, false);
	}

	public void onBuyInAppProductConfirmed(ShopProduct shopProduct)
	{
		FlurryPluginAndroid.logEvent("IAP_buy_confirmed", new Dictionary<string, string>() { { "product", shopProduct.StoreProductId } }, false);
	}

	public void onBuyInAppProductFailed(ShopProduct shopProduct)
	{
		FlurryPluginAndroid.logEvent("IAP_buy_failed", new Dictionary<string, string>() { { "product", shopProduct.StoreProductId } }, false);
	}

	public void onBuyInAppProductCanceled(ShopProduct shopProduct)
	{
		FlurryPluginAndroid.logEvent("IAP_buy_canceled", new Dictionary<string, string>() { { "product", shopProduct.StoreProductId } }, false);
	}

	public void sendRunner()
	{
		// The hero is read from RunnerSingleton at call time rather than passed in, so the event
		// names whichever hero setup is current at that moment.
		HeroType hero = SingletonMonoBehaviour<RunnerSingleton>.Instance.CurrentHeroSetup.Hero;
		FlurryPluginAndroid.logEvent("Game_Over_character", new Dictionary<string, string>() { { "runner", hero.ToString() } }, false);
	}

	public void sendCoinRange(string range, int exactAmount)
	{
		// Each call logs two events: the range bucket text as given, then the exact amount as
		// decimal text.
		FlurryPluginAndroid.logEvent("Coins_run_range", new Dictionary<string, string>() { { "coinRange", range } }, false);
		FlurryPluginAndroid.logEvent("Coins_run_detailed", new Dictionary<string, string>() { { "coins", exactAmount.ToString() } }, false);
	}

	public void sendDistanceRange(string range, int exactAmount)
	{
		FlurryPluginAndroid.logEvent("Distance_run_range", new Dictionary<string, string>() { { "distanceRange", range } }, false);
		FlurryPluginAndroid.logEvent("Distance_run_detailed", new Dictionary<string, string>() { { "distance", exactAmount.ToString() } }, false);
	}

	public void sendGuardRange(string range, int exactAmount)
	{
		// Unlike the coin and distance senders, only the range event is logged here, and
		// exactAmount is not sent.
		FlurryPluginAndroid.logEvent("Distance_guard_range", new Dictionary<string, string>() { { "guardRange", range } }, false);
	}

	public void onCashShield(int amount)
	{
	}

	public void onMiniGameEnd(WheelGainId wheelGainID)
	{
	}

	public void onPageVisited(AnalyticsPages page)
	{
		// The page's name is appended to the prefix, so a page named Shop becomes the event
		// Page_Shop.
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
