/*
 * Serializable record of one mission: its type, bundle, scope, type-specific parameters, reward
 * and catalog ids. getMissionDescriptor turns it into a descriptor chain in three steps.
 * CreateTypeDescriptor builds the core descriptor from Type and the matching parameters, and
 * ApplyScopeWrapper wraps it as several-run, single-run or scope-dependent. A Bundle of KNIGHT,
 * WIZARD or ARCHER then adds a hero filter on top. Subclasses reuse the two protected steps.
 */
using System;
 
using brasatia.model;
using brasatia.statistics.mission.common;
using brasatia.statistics.mission.missions.description;

[Serializable]
public class MissionDescription
{
    public MissionType Type;
    public MissionBundle Bundle;
    public MissionScope Scope;

    /// <summary>
    /// In CreateTypeDescriptor each of these is read by one type only: HeroTarget by BUY_HERO,
    /// ItemType by BUY_ITEM, Decor by TOUCH_OBJECT and Enemy by BRUSH_PAST_OBSTACLE.
    /// </summary>
    public HeroToBuy HeroTarget; //Buy a hero
    public ConsumableItemType ItemType; //Buy an item 
    public DecorCollidableObject Decor; //Touch object
    public EnemyObject Enemy;
 
    public int Count;
    /// <summary>
    /// Used only by CONTROLLED_DEATH, as the second constructor argument.
    /// </summary>
    public int SecondaryCount;

    public RewardLevel Reward;

    
    /// <summary>
    /// Id and SubId are what ActiveMission saves, and what the catalog lookup uses to find this
    /// description again on load.
    /// </summary>
    public int Id;
    public int SubId;

    public MissionDescription()
    {
		
    }

    public MissionDescription(MissionType type)
    {
		Type = type;
    }
    

    public MissionDescription(MissionType type, MissionBundle bundle)
    {
		Type = type;
		Bundle = bundle;
    }

    public override string ToString()
    {
        // Prints type, scope and bundle only; parameters and ids are left out.
        return string.Format("{0}, {1}, {2}", Type, Scope, Bundle);
    }

    

    public virtual MissionDescriptor getMissionDescriptor()
    {
        var mission = baseMissionDescriptor();

        // Any other Bundle leaves the scoped descriptor unfiltered.
        switch (Bundle)
        {
            case MissionBundle.KNIGHT:
                return new HeroFilterDescriptor(mission, HeroType.KNIGHT);
            case MissionBundle.WIZARD:
                return new HeroFilterDescriptor(mission, HeroType.WIZARD);
            case MissionBundle.ARCHER:
                return new HeroFilterDescriptor(mission, HeroType.ARCHER);

        }

        return mission;
    }



	private MissionDescriptor baseMissionDescriptor()
    {
		// The type descriptor is built first, so an unknown type fails here with its name before
		// the scope switch's bare exception is reached. Both switches list the same types, so a
		// new type must be added to both.
		var coreMission = CreateTypeDescriptor();

		return ApplyScopeWrapper(coreMission);
	}

    /// <summary>
    /// Chooses the wrapper from the type. MissionScopeDescriptor is the only one that also takes Scope.
    /// Unlisted types throw.
    /// </summary>
    protected MissionDescriptor ApplyScopeWrapper( MissionDescriptor coreMission )
    {
		switch (Type)
		{
			case MissionType.DUMMY:
			case MissionType.GIFT_ITEMS:
			case MissionType.BUY_HERO:
			case MissionType.BUY_ITEM:
			case MissionType.COMPLETE_DUNGEON_GAME:
			case MissionType.PLAY_LOTTERY:
			case MissionType.CASH_SHIELD:
			case MissionType.ENTER_CASTLE:
				return new SeveralRunsDescriptor(coreMission);
			case MissionType.CONTROLLED_DEATH:
			case MissionType.AVOID_COINS:
				return new SingleRunDescriptor(coreMission);
			case MissionType.RUN_DISTANCE:
			case MissionType.COLLECT_COINS:
			case MissionType.COLLECT_SHIELDS:
			case MissionType.SURVIVE_DRAGON:
			case MissionType.BRUSH_PAST_OBSTACLE:
			case MissionType.KILL_ENEMIES:
			case MissionType.TOUCH_OBJECT:
			case MissionType.FLY_WITH_WIZARD:
			case MissionType.HOVER_WITH_ARCHER:
			case MissionType.DASH_WITH_KNIGHT:
				// Only these types let the Scope field decide. For example, RUN_DISTANCE with
				// Scope SINGLE_RUN yields a MissionScopeDescriptor that HeroMissionDescription
				// treats as single-run.
				return new MissionScopeDescriptor(coreMission, Scope);
			default:
		        throw new Exception();
		}
    }


    protected MissionDescriptor CreateTypeDescriptor()
    {
        switch (Type)
		{
			case MissionType.DUMMY:
                return new DummyDescriptor();
            case MissionType.RUN_DISTANCE:
                return new RunDistanceDescriptor(Count);
			case MissionType.COLLECT_COINS:
                return new CollectCoinDescriptor(Count);
			case MissionType.COLLECT_SHIELDS:
                return new CollectShieldDescriptor(Count);
			case MissionType.SURVIVE_DRAGON:
                return new SurviveDragonDescriptor(Count);
			case MissionType.GIFT_ITEMS:
                return new GiftItemsDescriptor(Count);
			case MissionType.BUY_HERO:
                return new BuyHeroDescriptor(HeroTarget);
			case MissionType.BUY_ITEM:
                return new BuyItemDescriptor(ItemType);
			case MissionType.CONTROLLED_DEATH:
                // The only type here that takes two counts.
                return new ControlledDeathDescriptor( Count, SecondaryCount );
			case MissionType.COMPLETE_DUNGEON_GAME:
                return new CompleteDungeonGameDescriptor(Count);
			case MissionType.BRUSH_PAST_OBSTACLE:
                return new BrushPastObstacleDescriptor(Count, Enemy);
			case MissionType.AVOID_COINS:
                return new AvoidCoinsDescriptor(Count);
			case MissionType.KILL_ENEMIES:
                return new KillEnemiesDescriptor(Count);
			case MissionType.PLAY_LOTTERY:
                return new PlayLotteryDescriptor(Count);
			case MissionType.CASH_SHIELD:
                return new CashShieldDescriptor(Count);
			case MissionType.ENTER_CASTLE:
                return new EnterCastleDescriptor(Count);
			case MissionType.TOUCH_OBJECT:
                return new TouchObjectDescriptor(Count, Decor);
			case MissionType.FLY_WITH_WIZARD:
                return new FlyWithWizardDescriptor(Count);
			case MissionType.HOVER_WITH_ARCHER:
                return new HoverWithArcherDescriptor(Count);
			case MissionType.DASH_WITH_KNIGHT:
                return new DashDescriptor(Count);
                default: throw new Exception("Unknown mission type : " + Type);
		}
    }

    
}
