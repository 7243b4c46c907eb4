namespace brasatia.statistics.mission.missions.description
{
	/// <summary>
	/// Gives every visit a default result, so a visitor written for fewer descriptor kinds than the
	/// interface lists (the text and icon visitors) answers default(R) for the kinds it does not
	/// handle. A visitor derived from it lists the interface again, so its own visits are the ones
	/// the interface calls.
	/// </summary>
	public abstract class MissionDescriptorVisitorBase<R, A> : MissionDescriptorVisitor<R, A>
	{
		public R visit(DescribedMission01 mission, A arg) { return default(R); }
		public R visit(CollectShieldDescriptor mission, A arg) { return default(R); }
		public R visit(DescribedMission03 mission, A arg) { return default(R); }
		public R visit(CollectCoinDescriptor mission, A arg) { return default(R); }
		public R visit(DescribedMission05 mission, A arg) { return default(R); }
		public R visit(DescribedMission06 mission, A arg) { return default(R); }
		public R visit(DescribedMission07 mission, A arg) { return default(R); }
		public R visit(DashDescriptor mission, A arg) { return default(R); }
		public R visit(DescribedMission09 mission, A arg) { return default(R); }
		public R visit(DescribedMission10 mission, A arg) { return default(R); }
		public R visit(DescribedMission11 mission, A arg) { return default(R); }
		public R visit(CashShieldDescriptor mission, A arg) { return default(R); }
		public R visit(DescribedMission13 mission, A arg) { return default(R); }
		public R visit(DescribedMission14 mission, A arg) { return default(R); }
		public R visit(AvoidCoinsDescriptor mission, A arg) { return default(R); }
		public R visit(DescribedMission16 mission, A arg) { return default(R); }
		public R visit(DescribedMission17 mission, A arg) { return default(R); }
		public R visit(ControlledDeathDescriptor mission, A arg) { return default(R); }
		public R visit(BuyItemDescriptor mission, A arg) { return default(R); }
		public R visit(BuyHeroDescriptor mission, A arg) { return default(R); }
		public R visit(DescribedMission21 mission, A arg) { return default(R); }
		public R visit(DescribedMission22 mission, A arg) { return default(R); }
		public R visit(DescribedMission23 mission, A arg) { return default(R); }
		public R visit(DescribedMission24 mission, A arg) { return default(R); }
		public R visit(SeeAllSettingsDescriptor mission, A arg) { return default(R); }
		public R visit(DieFromEnemyInARowDescriptor mission, A arg) { return default(R); }
		public R visit(FirstPlaceInRankingsDescriptor mission, A arg) { return default(R); }
		public R visit(CompleteQuestsDescriptor mission, A arg) { return default(R); }
		public R visit(DieFromEnemyDescriptor mission, A arg) { return default(R); }
		public R visit(BuyAllCostumesOneHeroDescriptor mission, A arg) { return default(R); }
		public R visit(BuyAllCostumesAllHeroesDescriptor mission, A arg) { return default(R); }
		public R visit(MinLevelDescriptor mission, A arg) { return default(R); }
		public R visit(SpendMoneyDescriptor mission, A arg) { return default(R); }
		public R visit(CollectExactCoinsDescriptor mission, A arg) { return default(R); }
		public R visit(PerfectWizardDescriptor mission, A arg) { return default(R); }
		public R visit(QuestResetDescriptor mission, A arg) { return default(R); }
		public R visit(RunDistanceExactDescriptor mission, A arg) { return default(R); }
		public R visit(PlayWithEachHeroDescriptor mission, A arg) { return default(R); }
		public R visit(PlayHeroesInOrderDescriptor mission, A arg) { return default(R); }
		public R visit(LoseLotteryDescriptor mission, A arg) { return default(R); }
	}
}
