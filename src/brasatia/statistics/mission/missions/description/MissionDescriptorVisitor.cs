/*
 * Declares the visitor contract for mission descriptors, plus a three-level RewardLevel enum. The
 * void interface is for visitors that act through side effects. The generic interface returns a
 * value of type R and takes a per-call argument of type A. Both interfaces have one overload per
 * descriptor type, forty each, in the same order. Every implementer must supply all of them, so
 * adding a descriptor type means adding an overload to both interfaces and to each implementation,
 * or the build fails.
 */
namespace brasatia.statistics.mission.missions.description
{
	/// <summary>
	/// The members get int values 0, 1 and 2 in declared order, so EASY &lt; MEDIUM &lt; HARD holds
	/// in comparisons. Reordering them changes those values wherever a level is cast to or from an
	/// int.
	/// </summary>
	public enum RewardLevel { EASY, MEDIUM, HARD }

	/// <summary>
	/// An implementation must supply every overload below, even for descriptors it has no work for;
	/// an empty body is enough in that case.
	/// </summary>
	public interface MissionDescriptorVisitor
	{
		/// <summary>
		/// C# picks the overload at compile time from the argument's static type, so the caller
		/// must pass the concrete descriptor type to reach its overload.
		/// </summary>
		void visit(DummyDescriptor mission);
		void visit(CollectShieldDescriptor mission);
		void visit(RunDistanceDescriptor mission);
		void visit(CollectCoinDescriptor mission);
		void visit(TouchObjectDescriptor mission);
		void visit(SurviveDragonDescriptor mission);
		void visit(GiftItemsDescriptor mission);
		void visit(DashDescriptor mission);
		void visit(HoverWithArcherDescriptor mission);
		void visit(FlyWithWizardDescriptor mission);
		void visit(EnterCastleDescriptor mission);
		void visit(CashShieldDescriptor mission);
		void visit(PlayLotteryDescriptor mission);
		void visit(KillEnemiesDescriptor mission);
		void visit(AvoidCoinsDescriptor mission);
		void visit(BrushPastObstacleDescriptor mission);
		void visit(CompleteDungeonGameDescriptor mission);
		void visit(ControlledDeathDescriptor mission);
		void visit(BuyItemDescriptor mission);
		void visit(BuyHeroDescriptor mission);
		void visit(HeroFilterDescriptor mission);
		void visit(SeveralRunsDescriptor mission);
		void visit(SingleRunDescriptor mission);
		void visit(MissionScopeDescriptor mission);
		void visit(SeeAllSettingsDescriptor mission);
		void visit(DieFromEnemyInARowDescriptor mission);
		void visit(FirstPlaceInRankingsDescriptor mission);
		void visit(CompleteQuestsDescriptor mission);
		void visit(DieFromEnemyDescriptor mission);
		void visit(BuyAllCostumesOneHeroDescriptor mission);
		void visit(BuyAllCostumesAllHeroesDescriptor mission);
		void visit(MinLevelDescriptor mission);
		void visit(SpendMoneyDescriptor mission);
		void visit(CollectExactCoinsDescriptor mission);
		void visit(PerfectWizardDescriptor mission);
		void visit(QuestResetDescriptor mission);
		void visit(RunDistanceExactDescriptor mission);
		void visit(PlayWithEachHeroDescriptor mission);
		void visit(PlayHeroesInOrderDescriptor mission);
		void visit(LoseLotteryDescriptor mission);
	}

	/// <summary>
	/// A is passed in with each call and R is returned, so one visitor instance can compute results
	/// for many calls without keeping per-call context in fields.
	/// </summary>
	public interface MissionDescriptorVisitor<R, A>
	{
		/// <summary>
		/// These overloads follow the void interface one for one; keeping the two lists in step
		/// keeps both kinds of visitor covering the same descriptors.
		/// </summary>
		R visit(DummyDescriptor mission, A arg);
		R visit(CollectShieldDescriptor mission, A arg);
		R visit(RunDistanceDescriptor mission, A arg);
		R visit(CollectCoinDescriptor mission, A arg);
		R visit(TouchObjectDescriptor mission, A arg);
		R visit(SurviveDragonDescriptor mission, A arg);
		R visit(GiftItemsDescriptor mission, A arg);
		R visit(DashDescriptor mission, A arg);
		R visit(HoverWithArcherDescriptor mission, A arg);
		R visit(FlyWithWizardDescriptor mission, A arg);
		R visit(EnterCastleDescriptor mission, A arg);
		R visit(CashShieldDescriptor mission, A arg);
		R visit(PlayLotteryDescriptor mission, A arg);
		R visit(KillEnemiesDescriptor mission, A arg);
		R visit(AvoidCoinsDescriptor mission, A arg);
		R visit(BrushPastObstacleDescriptor mission, A arg);
		R visit(CompleteDungeonGameDescriptor mission, A arg);
		R visit(ControlledDeathDescriptor mission, A arg);
		R visit(BuyItemDescriptor mission, A arg);
		R visit(BuyHeroDescriptor mission, A arg);
		R visit(HeroFilterDescriptor mission, A arg);
		R visit(SeveralRunsDescriptor mission, A arg);
		R visit(SingleRunDescriptor mission, A arg);
		R visit(MissionScopeDescriptor mission, A arg);
		R visit(SeeAllSettingsDescriptor mission, A arg);
		R visit(DieFromEnemyInARowDescriptor mission, A arg);
		R visit(FirstPlaceInRankingsDescriptor mission, A arg);
		R visit(CompleteQuestsDescriptor mission, A arg);
		R visit(DieFromEnemyDescriptor mission, A arg);
		R visit(BuyAllCostumesOneHeroDescriptor mission, A arg);
		R visit(BuyAllCostumesAllHeroesDescriptor mission, A arg);
		R visit(MinLevelDescriptor mission, A arg);
		R visit(SpendMoneyDescriptor mission, A arg);
		R visit(CollectExactCoinsDescriptor mission, A arg);
		R visit(PerfectWizardDescriptor mission, A arg);
		R visit(QuestResetDescriptor mission, A arg);
		R visit(RunDistanceExactDescriptor mission, A arg);
		R visit(PlayWithEachHeroDescriptor mission, A arg);
		R visit(PlayHeroesInOrderDescriptor mission, A arg);
		R visit(LoseLotteryDescriptor mission, A arg);
	}
}
