/*
 * Turns a mission description into the progression object that tracks it by visiting its
 * descriptor tree. Each leaf visit returns a progression fed by one statistics event type. Most
 * are an EventSumProgression over a target and an event type, with an optional filter on the
 * event's parameter. Each wrapper visit first recurses into its inner descriptor with the same arg
 * and then wraps the result. The visitor has no fields, so one instance can build any number of
 * progressions.
 */
using System.Linq;
using brasatia.model;
using brasatia.statistics.common;
using brasatia.statistics.core;
using brasatia.statistics.mission.common;
using brasatia.statistics.mission.missions.description;
using brasatia.statistics.mission.missions.progression;

/// <summary>
/// Builds the progression of a mission from its descriptor tree: each goal gets the events that
/// feed it, each wrapper its rule. Single-run wrappers pass resets through and save nothing;
/// several-run wrappers keep and save the progress; the hero wrapper counts only runs played with
/// its hero. Save and load build the same chain, so the saved bytes match.
/// </summary>
public class MissionProgressionFactory : MissionDescriptorVisitor<MissionProgression, object>
{
	/// <summary>
	/// The arg is passed as null and is only handed on to inner descriptors. The descriptor's
	/// accept picks the visit overload for its own type.
	/// </summary>
	public MissionProgression create(MissionDescription description)
	{
		return description.getMissionDescriptor().accept(this, null);
	}

	/// <summary>
	/// With a null filter, every event of the type counts, whatever its parameter.
	/// </summary>
	private static MissionProgression sum(int target, StatisticsEventType eventType)
	{
		return new EventSumProgression(target, null, eventType);
	}

	/// <summary>
	/// Only events whose parameter equals the given one count. The filter closes over parameter, so
	/// each call gets its own; a BuyItem goal counts ITEM_BOUGHT for its own item only.
	/// </summary>
	private static MissionProgression sumOf(int target, StatisticsEventType eventType, object parameter)
	{
		return new EventSumProgression(target, x => parameter.Equals(x), eventType);
	}

	/// <summary>
	/// Reads the registry on each call, so it sees costumes bought after the progression was built.
	/// With no heroes given it returns true, as All over an empty array does.
	/// </summary>
	private static bool allCostumesBought(params HeroType[] heroes)
	{
		return heroes.All(hero => HeroRegistry.Instance.HeroDataByType[hero].Vanities.All(costume => costume.IsBought));
	}

	/// <summary>
	/// Built like the settings goal further down: a target of one and no event type given.
	/// </summary>
	public MissionProgression visit(DummyDescriptor mission, object arg) { return new EventSumProgression(1, null); }
	public MissionProgression visit(CollectShieldDescriptor mission, object arg) { return sum(mission.targetValue, StatisticsEventType.SHIELD_COLLECTED); }
	public MissionProgression visit(RunDistanceDescriptor mission, object arg) { return sum(mission.targetValue, StatisticsEventType.DISTANCE); }
	public MissionProgression visit(CollectCoinDescriptor mission, object arg) { return sum(mission.targetValue, StatisticsEventType.COIN); }
	/// <summary>
	/// Counts only DECOR_COLLISION events whose parameter equals the descriptor's objectToDoge.
	/// </summary>
	public MissionProgression visit(TouchObjectDescriptor mission, object arg) { return sumOf(mission.targetValue, StatisticsEventType.DECOR_COLLISION, mission.objectToDoge); }
	public MissionProgression visit(SurviveDragonDescriptor mission, object arg) { return new DragonArrivalProgression(mission.targetValue); }
	public MissionProgression visit(GiftItemsDescriptor mission, object arg) { return sum(mission.targetValue, StatisticsEventType.ITEM_GIFTED); }
	public MissionProgression visit(DashDescriptor mission, object arg) { return sum(mission.targetValue, StatisticsEventType.KNIGHT_DASH); }
	public MissionProgression visit(HoverWithArcherDescriptor mission, object arg) { return sum(mission.targetValue, StatisticsEventType.ARCHER_DELTA_DISTANCE_GLIDED); }
	public MissionProgression visit(FlyWithWizardDescriptor mission, object arg) { return sum(mission.targetValue, StatisticsEventType.WIZARD_DELTA_DISTANCE_FLOWN); }
	// Entering the castle is passing the start gate of any stage but the courtyard, which lies outside.
	public MissionProgression visit(EnterCastleDescriptor mission, object arg) { return new EventSumProgression(mission.targetValue, x => !Stage.COURTYARD.Equals(x), StatisticsEventType.STAGE_ENTERED); }
	public MissionProgression visit(CashShieldDescriptor mission, object arg) { return sum(mission.targetValue, StatisticsEventType.CASH_SHIELD); }
	public MissionProgression visit(PlayLotteryDescriptor mission, object arg) { return sum(mission.targetValue, StatisticsEventType.PLAY_LOTTERY); }
	public MissionProgression visit(KillEnemiesDescriptor mission, object arg) { return sum(mission.targetValue, StatisticsEventType.KILL_ENEMY); }
	public MissionProgression visit(AvoidCoinsDescriptor mission, object arg) { return new AvoidCoinsProgression(mission.Distance); }
	public MissionProgression visit(BrushPastObstacleDescriptor mission, object arg) { return new NearMissEnemyProgression(mission.targetValue, mission.objectToDodge); }
	public MissionProgression visit(CompleteDungeonGameDescriptor mission, object arg) { return sum(mission.targetValue, StatisticsEventType.DONJON_CHALLENGE_COMPLETE); }
	/// <summary>
	/// MinDistance and MaxDistance bound the DISTANCE value handed to the progression. The
	/// exact-coin and exact-distance goals below pass one value as both bounds.
	/// </summary>
	public MissionProgression visit(ControlledDeathDescriptor mission, object arg) { return new ValueAtDeathProgression(StatisticsEventType.DISTANCE, mission.MinDistance, mission.MaxDistance); }
	/// <summary>
	/// A target of one: a single purchase of the named item is enough.
	/// </summary>
	public MissionProgression visit(BuyItemDescriptor mission, object arg) { return sumOf(1, StatisticsEventType.ITEM_BOUGHT, mission.itemToBuy); }
	// No event tells of a hero bought; buying one selects it, which sends HERO_CHANGED.
	public MissionProgression visit(BuyHeroDescriptor mission, object arg) { return new ConditionProgression(() => HeroRegistry.Instance.HeroDataByType[mission.heroType].IsBought, StatisticsEventType.HERO_CHANGED); }
	/// <summary>
	/// The inner goal is built first with the same arg and then wrapped, so nesting of any depth is
	/// built bottom-up.
	/// </summary>
	public MissionProgression visit(HeroFilterDescriptor mission, object arg) { return new HeroFilterProgression(mission.heroType, mission.missionDescriptor.accept(this, arg)); }
	public MissionProgression visit(SeveralRunsDescriptor mission, object arg) { return new ForwardingMissionProgression(mission.missionDescriptor.accept(this, arg)); }
	public MissionProgression visit(SingleRunDescriptor mission, object arg) { return new PassThroughMissionProgression(mission.missionDescriptor.accept(this, arg)); }
	/// <summary>
	/// The same choice as the two wrappers above, read from the scope: SINGLE_RUN gives the
	/// pass-through wrapper, and any other scope gives the forwarding one.
	/// </summary>
	public MissionProgression visit(MissionScopeDescriptor mission, object arg)
	{
		MissionProgression inner = mission.missionDescriptor.accept(this, arg);
		// The cast gives both branches of the conditional one type.
		return mission.scope == MissionScope.SINGLE_RUN ? (MissionProgression) new PassThroughMissionProgression(inner) : new ForwardingMissionProgression(inner);
	}
	// No event tells that every settings page was seen: this goal never completes.
	public MissionProgression visit(SeeAllSettingsDescriptor mission, object arg) { return new EventSumProgression(1, null); }
	/// <summary>
	/// DieFromEnemy below sums HERO_DYING events for its enemy. This one instead hands MinAmount
	/// and Enemy to InARowProgression.
	/// </summary>
	public MissionProgression visit(DieFromEnemyInARowDescriptor mission, object arg) { return new InARowProgression(mission.MinAmount, StatisticsEventType.HERO_DYING, mission.Enemy); }
	public MissionProgression visit(FirstPlaceInRankingsDescriptor mission, object arg) { return sum(mission.Count, StatisticsEventType.RANKING_FIRST); }
	public MissionProgression visit(CompleteQuestsDescriptor mission, object arg) { return sum(mission.Count, StatisticsEventType.QUEST); }
	public MissionProgression visit(DieFromEnemyDescriptor mission, object arg) { return sumOf(mission.Count, StatisticsEventType.HERO_DYING, mission.Enemy); }
	/// <summary>
	/// The condition is a lambda, so it is evaluated each time COSTUME_BOUGHT arrives, not when the
	/// progression is built.
	/// </summary>
	public MissionProgression visit(BuyAllCostumesOneHeroDescriptor mission, object arg) { return new ConditionProgression(() => allCostumesBought(mission.Hero), StatisticsEventType.COSTUME_BOUGHT); }
	/// <summary>
	/// The same check over the knight, wizard and archer together.
	/// </summary>
	public MissionProgression visit(BuyAllCostumesAllHeroesDescriptor mission, object arg) { return new ConditionProgression(() => allCostumesBought(HeroType.KNIGHT, HeroType.WIZARD, HeroType.ARCHER), StatisticsEventType.COSTUME_BOUGHT); }
	// LEVEL_UP carries the new level as its amount.
	public MissionProgression visit(MinLevelDescriptor mission, object arg) { return new MaxEventAmountProgression(mission.Level, StatisticsEventType.LEVEL_UP); }
	public MissionProgression visit(SpendMoneyDescriptor mission, object arg) { return sum(mission.Amount, StatisticsEventType.COINS_SPENT); }
	public MissionProgression visit(CollectExactCoinsDescriptor mission, object arg) { return new ValueAtDeathProgression(StatisticsEventType.COIN, mission.Amount, mission.Amount); }
	/// <summary>
	/// Wrapped in HeroOnlyMissionProgression with the descriptor's hero, not in
	/// HeroFilterProgression as the hero wrapper above is.
	/// </summary>
	public MissionProgression visit(PerfectWizardDescriptor mission, object arg) { return new HeroOnlyMissionProgression(mission.Hero, sum(mission.Distance, StatisticsEventType.DISTANCE)); }
	public MissionProgression visit(QuestResetDescriptor mission, object arg) { return sum(1, StatisticsEventType.RESET_QUESTS); }
	public MissionProgression visit(RunDistanceExactDescriptor mission, object arg) { return new ValueAtDeathProgression(StatisticsEventType.DISTANCE, mission.Distance, mission.Distance); }
	/// <summary>
	/// All three heroes with the order flag false; the goal below passes its own list with the flag
	/// true.
	/// </summary>
	public MissionProgression visit(PlayWithEachHeroDescriptor mission, object arg) { return new HeroesPlayedProgression(new[] { HeroType.KNIGHT, HeroType.WIZARD, HeroType.ARCHER }, false); }
	public MissionProgression visit(PlayHeroesInOrderDescriptor mission, object arg) { return new HeroesPlayedProgression(mission.Heroes, true); }
	/// <summary>
	/// Times is the target of the LOTTERY_LOST sum.
	/// </summary>
	public MissionProgression visit(LoseLotteryDescriptor mission, object arg) { return sum(mission.Times, StatisticsEventType.LOTTERY_LOST); }
}
