/*
 * Every AnalyticsEventsSender callback here has an empty body, so using this sender alongside the
 * Flurry one adds no outside calls, and every argument, null included, is ignored. The only state
 * is the text bundle passed to the constructor.
 */
using brasatia.analytics;
using brasatia.managers.inApp;
using brasatia.model;
using brasatia.statistics.mission.missions.description;
using brasatia.utils;

/// <summary>
/// The second analytics backend ("GamePlug"). Nothing in the project says where it sends or in
/// what form, so it holds the English text bundle it is given and sends nothing.
/// </summary>
public class GamePlugAnalyticsEventSender : AnalyticsEventsSender
{
	/// <summary>
	/// Set once by the constructor and read by no method of this class; a null bundle is stored as
	/// given, since nothing checks it.
	/// </summary>
	private readonly LocalizedTextBundle _localization;

	public GamePlugAnalyticsEventSender(LocalizedTextBundle localization)
	{
		_localization = localization;
	}

	/// <summary>
	/// Starting a session does nothing here, so the later callbacks do not depend on this one being
	/// called first.
	/// </summary>
	public void startSession()
	{
	}

	public void onLevelUp(int level)
	{
	}

	public void onCoinsSpent(int amount)
	{
	}

	public void onCoinsGained(CoinsGainedData coinsGainedInfo)
	{
	}

	public void onLoggedOnFacebook()
	{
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
	}

	public void onGiftSent(string receiverID)
	{
	}

	public void onGiftReceived(GiftInfo giftInfo)
	{
	}

	public void onSendDonjonChallenge(DonjonChallenge donjonChallenge, DonjonCreateChallengeSource donjonCreationSource)
	{
	}

	public void onAnswerDonjonChallenge(DonjonChallenge donjonChallenge)
	{
	}

	public void onNudgeDonjonChallenge(DonjonChallenge donjonChallenge)
	{
	}

	/// <summary>
	/// Challenge creation, like the other dungeon events, is accepted and dropped.
	/// </summary>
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
	}

	public void sendDistanceRange(string range, int exactAmount)
	{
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

	/// <summary>
	/// The last callback is empty too; any member added to AnalyticsEventsSender must also be added
	/// here, or this class no longer compiles.
	/// </summary>
	public void onSendTotalCoins(int amount)
	{
	}
}
