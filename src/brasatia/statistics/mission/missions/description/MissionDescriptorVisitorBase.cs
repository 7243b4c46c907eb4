/*
 * Implements every visit of MissionDescriptorVisitor<R, A> with a body that ignores the descriptor
 * and the argument and returns default(R). That is null when R is a reference type such as string,
 * and 0 or false for numbers and bools. An abstract class that lists an interface must still
 * supply a method for each of its members. So a descriptor kind added to the interface needs a
 * line here too, or this class stops compiling.
 */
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
		/// <summary>
		/// These are public non-virtual methods, so a subclass's method with the same signature
		/// hides this one rather than overriding it. A call made through a
		/// MissionDescriptorVisitorBase&lt;R, A&gt; variable still reaches this default. A call
		/// through the interface reaches the subclass's method.
		/// </summary>
		public R visit(DummyDescriptor mission, A arg) { return default(R); }
		public R visit(CollectShieldDescriptor mission, A arg) { return default(R); }
		public R visit(RunDistanceDescriptor mission, A arg) { return default(R); }
		public R visit(CollectCoinDescriptor mission, A arg) { return default(R); }
		public R visit(TouchObjectDescriptor mission, A arg) { return default(R); }
		public R visit(SurviveDragonDescriptor mission, A arg) { return default(R); }
		public R visit(GiftItemsDescriptor mission, A arg) { return default(R); }
		public R visit(DashDescriptor mission, A arg) { return default(R); }
		public R visit(HoverWithArcherDescriptor mission, A arg) { return default(R); }
		public R visit(FlyWithWizardDescriptor mission, A arg) { return default(R); }
		public R visit(EnterCastleDescriptor mission, A arg) { return default(R); }
		public R visit(CashShieldDescriptor mission, A arg) { return default(R); }
		public R visit(PlayLotteryDescriptor mission, A arg) { return default(R); }
		public R visit(KillEnemiesDescriptor mission, A arg) { return default(R); }
		public R visit(AvoidCoinsDescriptor mission, A arg) { return default(R); }
		public R visit(BrushPastObstacleDescriptor mission, A arg) { return default(R); }
		public R visit(CompleteDungeonGameDescriptor mission, A arg) { return default(R); }
		public R visit(ControlledDeathDescriptor mission, A arg) { return default(R); }
		public R visit(BuyItemDescriptor mission, A arg) { return default(R); }
		public R visit(BuyHeroDescriptor mission, A arg) { return default(R); }
		public R visit(HeroFilterDescriptor mission, A arg) { return default(R); }
		public R visit(SeveralRunsDescriptor mission, A arg) { return default(R); }
		public R visit(SingleRunDescriptor mission, A arg) { return default(R); }
		public R visit(MissionScopeDescriptor mission, A arg) { return default(R); }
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
		/// <summary>
		/// With R as int, a visitor that handles no lottery kinds answers 0 here. With R as string,
		/// it answers null, and its callers receive that null as is.
		/// </summary>
		public R visit(LoseLotteryDescriptor mission, A arg) { return default(R); }
	}
}
