/*
 * Declares the calls an analytics backend receives: session start, progress such as level, coins
 * and quests, purchases of heroes, items, costumes and in-app products, social actions such as
 * gifts and dungeon challenges, and end-of-run figures. Every method returns nothing, so a sender
 * only reports and hands nothing back to the game.
 */
using brasatia.analytics;
using brasatia.managers.inApp;
using brasatia.model;
using brasatia.statistics.mission.missions.description;

/// <summary>
/// One analytics backend; ExternalAnalyticsEventHandler turns the game's events into these calls.
/// </summary>
public interface AnalyticsEventsSender
{
	void startSession();
	void onLevelUp(int level);
	void onCoinsSpent(int amount);
	void onCoinsGained(CoinsGainedData coinsGainedInfo);
	void onLoggedOnFacebook();
	void onHeroBought(HeroType heroType, int level);
	void onInventoryBonusBought(BoostItem item);
	void onInventoryItemBought(ConsumableOffer item);
	void onVanityBought(CostumeItem vanity);
	void onQuestComplete(RewardLevel rewardLevel, string questName, int reward);
	void onApplicationRatingAnswer(ApplicationRatingChoice choice);
	void onGiftSent(string receiverID);
	void onGiftReceived(GiftInfo giftInfo);
	void onSendDonjonChallenge(DonjonChallenge donjonChallenge, DonjonCreateChallengeSource donjonCreationSource);
	void onAnswerDonjonChallenge(DonjonChallenge donjonChallenge);
	void onNudgeDonjonChallenge(DonjonChallenge donjonChallenge);
	void onCreateDonjonChallenge(DonjonCreateChallengeSource source);
	/// <summary>
	/// The four in-app product calls each take a ShopProduct, so a click and its later
	/// confirmation, failure or cancel can be matched by product.
	/// </summary>
	void onBuyInAppProductClicked(ShopProduct shopProduct);
	void onBuyInAppProductConfirmed(ShopProduct shopProduct);
	void onBuyInAppProductFailed(ShopProduct shopProduct);
	void onBuyInAppProductCanceled(ShopProduct shopProduct);
	void sendRunner();
	/// <summary>
	/// Each range call carries the range as text next to the exact amount.
	/// </summary>
	void sendCoinRange(string range, int exactAmount);
	void sendDistanceRange(string range, int exactAmount);
	void sendGuardRange(string range, int exactAmount);
	void onCashShield(int amount);
	void onMiniGameEnd(WheelGainId wheelGainID);
	void onPageVisited(AnalyticsPages page);
	void onLoggedOnGameServer();
	void onInventoryItemBoughtInGame(ConsumableInfo consumableInfo);
	void onQuestSkipped(RewardLevel rewardLevel, string questName, int unlockPrice);
	void onSendTotalCoins(int amount);
}
