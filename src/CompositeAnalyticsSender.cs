/*
 * Fans each analytics event out to a list of other senders, so that one call reaches all of them.
 * The class implements AnalyticsEventsSender itself, so it can stand wherever a single sender is
 * expected. Every method loops over the same list in its stored order and passes its arguments on
 * unchanged, with no filtering and no return value. The list given to the constructor is the only
 * state, and it is read again on each call.
 */
using System.Collections.Generic;
using brasatia.analytics;
using brasatia.managers.inApp;
using brasatia.model;
using brasatia.statistics.mission.missions.description;

internal class CompositeAnalyticsSender : AnalyticsEventsSender
{
	/// <summary>
	/// Holds the caller's own list object, not a copy, so senders added or removed later take part
	/// in later events; changing the list while one of these loops runs makes the List enumerator
	/// throw InvalidOperationException.
	/// </summary>
	private readonly List<AnalyticsEventsSender> delegates;

	/// <summary>
	/// A null list is accepted here but makes every method fail at its foreach; an empty list makes
	/// every method do nothing. A sender listed twice receives each event twice.
	/// </summary>
	public CompositeAnalyticsSender(List<AnalyticsEventsSender> delegates)
	{
		this.delegates = delegates;
	}

	public void startSession()
	{
		// Senders are called one after another in list order and no exception is caught, so if one
		// sender throws, the senders after it miss the event and the exception reaches the caller.
		// The same holds for every method below.
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.startSession();
		}
	}

	public void onLevelUp(int level)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onLevelUp(level);
		}
	}

	public void onCoinsSpent(int amount)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onCoinsSpent(amount);
		}
	}

	public void onCoinsGained(CoinsGainedData coinsGainedInfo)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onCoinsGained(coinsGainedInfo);
		}
	}

	public void onLoggedOnFacebook()
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onLoggedOnFacebook();
		}
	}

	public void onHeroBought(HeroType heroType, int level)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onHeroBought(heroType, level);
		}
	}

	public void onInventoryBonusBought(BoostItem item)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onInventoryBonusBought(item);
		}
	}

	public void onInventoryItemBought(ConsumableOffer item)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onInventoryItemBought(item);
		}
	}

	public void onVanityBought(CostumeItem vanity)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onVanityBought(vanity);
		}
	}

	/// <summary>
	/// All three arguments reach each sender exactly as given; for a quest worth 50, every sender
	/// gets the same 50.
	/// </summary>
	public void onQuestComplete(RewardLevel rewardLevel, string questName, int reward)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onQuestComplete(rewardLevel, questName, reward);
		}
	}

	public void onApplicationRatingAnswer(ApplicationRatingChoice choice)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onApplicationRatingAnswer(choice);
		}
	}

	public void onGiftSent(string receiverID)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onGiftSent(receiverID);
		}
	}

	public void onGiftReceived(GiftInfo giftInfo)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onGiftReceived(giftInfo);
		}
	}

	public void onSendDonjonChallenge(DonjonChallenge donjonChallenge, DonjonCreateChallengeSource donjonCreationSource)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onSendDonjonChallenge(donjonChallenge, donjonCreationSource);
		}
	}

	public void onAnswerDonjonChallenge(DonjonChallenge donjonChallenge)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onAnswerDonjonChallenge(donjonChallenge);
		}
	}

	public void onNudgeDonjonChallenge(DonjonChallenge donjonChallenge)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onNudgeDonjonChallenge(donjonChallenge);
		}
	}

	public void onCreateDonjonChallenge(DonjonCreateChallengeSource source)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onCreateDonjonChallenge(source);
		}
	}

	/// <summary>
	/// The clicked, confirmed, failed and canceled purchase steps are forwarded as separate calls,
	/// so each sender sees the steps in the order the caller reports them.
	/// </summary>
	public void onBuyInAppProductClicked(ShopProduct shopProduct)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onBuyInAppProductClicked(shopProduct);
		}
	}

	public void onBuyInAppProductConfirmed(ShopProduct shopProduct)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onBuyInAppProductConfirmed(shopProduct);
		}
	}

	public void onBuyInAppProductFailed(ShopProduct shopProduct)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onBuyInAppProductFailed(shopProduct);
		}
	}

	public void onBuyInAppProductCanceled(ShopProduct shopProduct)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onBuyInAppProductCanceled(shopProduct);
		}
	}

	public void sendRunner()
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.sendRunner();
		}
	}

	/// <summary>
	/// The range label and the exact amount are passed on as a pair; nothing here derives the label
	/// from the amount or checks that the two agree.
	/// </summary>
	public void sendCoinRange(string range, int exactAmount)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.sendCoinRange(range, exactAmount);
		}
	}

	public void sendDistanceRange(string range, int exactAmount)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.sendDistanceRange(range, exactAmount);
		}
	}

	public void sendGuardRange(string range, int exactAmount)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.sendGuardRange(range, exactAmount);
		}
	}

	public void onCashShield(int amount)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onCashShield(amount);
		}
	}

	public void onMiniGameEnd(WheelGainId wheelGainID)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onMiniGameEnd(wheelGainID);
		}
	}

	public void onPageVisited(AnalyticsPages page)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onPageVisited(page);
		}
	}

	public void onLoggedOnGameServer()
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onLoggedOnGameServer();
		}
	}

	public void onInventoryItemBoughtInGame(ConsumableInfo consumableInfo)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onInventoryItemBoughtInGame(consumableInfo);
		}
	}

	public void onQuestSkipped(RewardLevel rewardLevel, string questName, int unlockPrice)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onQuestSkipped(rewardLevel, questName, unlockPrice);
		}
	}

	/// <summary>
	/// Like every method here it returns nothing, so the caller cannot tell which senders handled
	/// the event.
	/// </summary>
	public void onSendTotalCoins(int amount)
	{
		foreach (AnalyticsEventsSender sender in this.delegates)
		{
			sender.onSendTotalCoins(amount);
		}
	}
}
