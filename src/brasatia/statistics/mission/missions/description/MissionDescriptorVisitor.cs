namespace brasatia.statistics.mission.missions.description
{
	/// <summary>
	/// Difficulty tier for a mission reward, ordered from EASY to HARD; code comparing tiers relies
	/// on this declaration order.
	/// </summary>
	public enum RewardLevel { EASY, MEDIUM, HARD }

	/// <summary>
	/// Double dispatch over every mission descriptor type: adding a descriptor means adding an
	/// overload here and in the generic visitor, and every implementer must handle it.
	/// </summary>
	public interface MissionDescriptorVisitor
	{
		void visit(DescribedMission01 mission);
		void visit(CollectShieldDescriptor mission);
		void visit(DescribedMission03 mission);
		void visit(CollectCoinDescriptor mission);
		void visit(DescribedMission05 mission);
		void visit(DescribedMission06 mission);
		void visit(DescribedMission07 mission);
		void visit(DashDescriptor mission);
		void visit(DescribedMission09 mission);
		void visit(DescribedMission10 mission);
		void visit(DescribedMission11 mission);
		void visit(CashShieldDescriptor mission);
		void visit(DescribedMission13 mission);
		void visit(DescribedMission14 mission);
		void visit(AvoidCoinsDescriptor mission);
		void visit(DescribedMission16 mission);
		void visit(DescribedMission17 mission);
		void visit(ControlledDeathDescriptor mission);
		void visit(BuyItemDescriptor mission);
		void visit(BuyHeroDescriptor mission);
		void visit(DescribedMission21 mission);
		void visit(DescribedMission22 mission);
		void visit(DescribedMission23 mission);
		void visit(DescribedMission24 mission);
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
	/// Generic form of the visitor: each overload takes an argument of type A and returns R, so one
	/// traversal can compute a value without mutable visitor state.
	/// </summary>
	public interface MissionDescriptorVisitor<R, A>
	{
		R visit(DescribedMission01 mission, A arg);
		R visit(CollectShieldDescriptor mission, A arg);
		R visit(DescribedMission03 mission, A arg);
		R visit(CollectCoinDescriptor mission, A arg);
		R visit(DescribedMission05 mission, A arg);
		R visit(DescribedMission06 mission, A arg);
		R visit(DescribedMission07 mission, A arg);
		R visit(DashDescriptor mission, A arg);
		R visit(DescribedMission09 mission, A arg);
		R visit(DescribedMission10 mission, A arg);
		R visit(DescribedMission11 mission, A arg);
		R visit(CashShieldDescriptor mission, A arg);
		R visit(DescribedMission13 mission, A arg);
		R visit(DescribedMission14 mission, A arg);
		R visit(AvoidCoinsDescriptor mission, A arg);
		R visit(DescribedMission16 mission, A arg);
		R visit(DescribedMission17 mission, A arg);
		R visit(ControlledDeathDescriptor mission, A arg);
		R visit(BuyItemDescriptor mission, A arg);
		R visit(BuyHeroDescriptor mission, A arg);
		R visit(DescribedMission21 mission, A arg);
		R visit(DescribedMission22 mission, A arg);
		R visit(DescribedMission23 mission, A arg);
		R visit(DescribedMission24 mission, A arg);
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
