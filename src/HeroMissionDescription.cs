/*
 * Extends the base description with a hero and a set of hero-specific mission types.
 * getMissionCore builds the core descriptor for its own types and falls back to the base
 * CreateTypeDescriptor for the rest. getWrappedMission wraps that core as several-run or
 * single-run, or defers to the base ApplyScopeWrapper. getMissionDescriptor then adds a hero
 * filter to single-run results only. Unlike the base, Bundle plays no part in hero filtering here.
 */
using System;

using brasatia.model;

using brasatia.statistics.mission.common;
using brasatia.statistics.mission.missions.description;


[Serializable]
public class HeroMissionDescription : MissionDescription
{
    /// <summary>
    /// ANY, like any value other than the three heroes checked in getMissionDescriptor, leaves the
    /// descriptor unfiltered.
    /// </summary>
    public HeroType Hero = HeroType.ANY;
    
    /// <summary>
    /// GameCenterId and BundleId default to empty rather than null, and this class's descriptor
    /// building reads neither of them.
    /// </summary>
    public string GameCenterId = string.Empty;
    public string BundleId = string.Empty;

    public HeroMissionDescription()
    {
    }

    /// <summary>
    /// Hero-restricted missions are wrapped for the chosen hero only when they are of the
    /// SingleRunDescriptor kind or single-run scoped; any other hero value leaves the descriptor
    /// unwrapped.
    /// </summary>
    public override MissionDescriptor getMissionDescriptor()
    {
        var descriptor = getWrappedMission();

        // Example: COLLECT_EXACT_COINS with Hero WIZARD becomes a SingleRunDescriptor and then a
        // wizard HeroFilterDescriptor. RUN_DISTANCE with Scope SINGLE_RUN and Hero KNIGHT passes
        // through isSingle and is filtered for the knight.
        if ( descriptor is SingleRunDescriptor || isSingle(descriptor) )
        {
            if ( Hero == HeroType.KNIGHT )
            {
                return new HeroFilterDescriptor(descriptor, HeroType.KNIGHT);
            }
            else if ( Hero == HeroType.WIZARD )
            {
                return new HeroFilterDescriptor(descriptor, HeroType.WIZARD);
            }
            else if ( Hero == HeroType.ARCHER )
            {
                return new HeroFilterDescriptor(descriptor, HeroType.ARCHER);

            }
        }
         
        return descriptor;
    }

    /// <summary>
    /// True only for a MissionScopeDescriptor whose scope is SINGLE_RUN.
    /// </summary>
    private bool isSingle(MissionDescriptor missionDescriptor)
    {
        if ( !(missionDescriptor is MissionScopeDescriptor) ) { return false; }
        
        var missionScopeDescriptor = (MissionScopeDescriptor) missionDescriptor;

        return missionScopeDescriptor.scope == MissionScope.SINGLE_RUN;
    }

    private MissionDescriptor getWrappedMission()
    {
        var mission = getMissionCore();

        // Types listed here get a fixed wrapper whatever their Scope. Every other type goes to the
        // base ApplyScopeWrapper, which throws for types it does not list.
        switch (Type)
        {
            case MissionType.SEE_ALL_SETTINGS:
            case MissionType.DIE_FROM_ENEMY_IN_A_ROW:
            case MissionType.FIRST_PLACE_IN_RANKINGS:
            case MissionType.COMPLETE_QUESTS:
            case MissionType.DIE_FROM_ENEMY:
            case MissionType.BUY_ALL_COSTUMES_ONE_HERO:
            case MissionType.BUY_ALL_COSTUMES_ALL_HEROS:
            case MissionType.MIN_LEVEL:
            case MissionType.SPEND_MONEY:
            case MissionType.QUEST_RESET:
            case MissionType.PLAY_WITH_EACH_HERO:
            case MissionType.PLAY_HEROS_IN_ORDER:
            case MissionType.LOSE_LOTTERY:
                return new SeveralRunsDescriptor(mission);
            case MissionType.COLLECT_EXACT_COINS:
            case MissionType.PERFECT_WIZARD:
            case MissionType.RUN_DISTANCE_EXACT:
                return new SingleRunDescriptor(mission);

        }
        return ApplyScopeWrapper(mission);
    }

    
    private MissionDescriptor getMissionCore()
    {

        switch (Type)
        {
            case MissionType.SEE_ALL_SETTINGS: return new SeeAllSettingsDescriptor();
            case MissionType.DIE_FROM_ENEMY_IN_A_ROW: return new DieFromEnemyInARowDescriptor(Enemy, Count);
            case MissionType.FIRST_PLACE_IN_RANKINGS: return new FirstPlaceInRankingsDescriptor(Count);
            case MissionType.COMPLETE_QUESTS: return new CompleteQuestsDescriptor(Count);
            case MissionType.DIE_FROM_ENEMY: return new DieFromEnemyDescriptor(Enemy, Count);
            case MissionType.BUY_ALL_COSTUMES_ONE_HERO: return new BuyAllCostumesOneHeroDescriptor(Hero);
            case MissionType.BUY_ALL_COSTUMES_ALL_HEROS: return new BuyAllCostumesAllHeroesDescriptor();
            case MissionType.MIN_LEVEL: return new MinLevelDescriptor(Count);
            case MissionType.SPEND_MONEY: return new SpendMoneyDescriptor(Count);
            case MissionType.COLLECT_EXACT_COINS: return new CollectExactCoinsDescriptor(Count);
            // This type always targets the wizard and passes Count as the distance.
            case MissionType.PERFECT_WIZARD: return new PerfectWizardDescriptor(HeroType.WIZARD, Count);
            case MissionType.QUEST_RESET: return new QuestResetDescriptor();
            case MissionType.RUN_DISTANCE_EXACT: return new RunDistanceExactDescriptor(Count);
            case MissionType.PLAY_WITH_EACH_HERO: return new PlayWithEachHeroDescriptor();
            // The order is fixed here: knight, then wizard, then archer.
            case MissionType.PLAY_HEROS_IN_ORDER: return new PlayHeroesInOrderDescriptor(new[] { HeroType.KNIGHT, HeroType.WIZARD, HeroType.ARCHER });
            case MissionType.LOSE_LOTTERY: return new LoseLotteryDescriptor(Count);
        }

        // Types not handled above use the base factory, which throws with the type name for
        // unknown types.
        return CreateTypeDescriptor();
    }

    public override string ToString()
    {
        // Appends the hero and GameCenterId to the base text; BundleId is left out.
        return string.Format("{0}, hero: {1}, gameCenterId: {2}", base.ToString(), Hero, GameCenterId);
    }
}
