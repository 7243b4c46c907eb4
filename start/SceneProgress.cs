// Scene 1, progress: quests, achievements, statistics, XP.
using brasatia.model;
using brasatia.statistics.mission.common;
using brasatia.statistics.mission.missions.description;
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        static void BuildProgress()
        {
            // The statistics hook sits on its own root object.
            Make("StatisticsEventHook").AddComponent<StatisticsEventHookBehaviour>();

            // The quest pool. Id is the mission type, SubId the variant: together the save key.
            MissionCatalog quests = Make("MissionRepository").AddComponent<MissionRepositoryBehaviour>().missionRepository;
            // The first quest runs 30 in a single run for an EASY reward. Its key is
            // (int)RUN_DISTANCE with SubId 0, while the MEDIUM variant two lines below shares that
            // Id but has SubId 1. Each type and variant pair here appears only once.
            Add(quests, Quest(MissionType.RUN_DISTANCE, 0, MissionScope.SINGLE_RUN, 30, RewardLevel.EASY));
            Add(quests, Quest(MissionType.COLLECT_COINS, 0, MissionScope.SINGLE_RUN, 100, RewardLevel.EASY));
            Add(quests, Quest(MissionType.KILL_ENEMIES, 0, MissionScope.MULTIPLE_RUNS, 10, RewardLevel.EASY));
            Add(quests, Quest(MissionType.RUN_DISTANCE, 1, MissionScope.MULTIPLE_RUNS, 3000, RewardLevel.MEDIUM));
            Add(quests, Quest(MissionType.COLLECT_COINS, 1, MissionScope.MULTIPLE_RUNS, 1000, RewardLevel.MEDIUM));
            Add(quests, Quest(MissionType.COLLECT_SHIELDS, 0, MissionScope.SINGLE_RUN, 3, RewardLevel.EASY));
            Add(quests, Quest(MissionType.SURVIVE_DRAGON, 0, MissionScope.SINGLE_RUN, 1, RewardLevel.MEDIUM));
            Add(quests, Quest(MissionType.GIFT_ITEMS, 0, MissionScope.MULTIPLE_RUNS, 3, RewardLevel.MEDIUM));
            // Add returns the same description, so the extra property set after it lands on the
            // quest just added to the catalog.
            Add(quests, Quest(MissionType.BUY_ITEM, 0, MissionScope.MULTIPLE_RUNS, 1, RewardLevel.EASY)).ItemType = ConsumableItemType.HEAD_START;
            // This quest carries two numbers: Count is 300 and SecondaryCount is 350.
            Add(quests, Quest(MissionType.CONTROLLED_DEATH, 0, MissionScope.SINGLE_RUN, 300, RewardLevel.HARD)).SecondaryCount = 350;
            Add(quests, Quest(MissionType.COMPLETE_DUNGEON_GAME, 0, MissionScope.MULTIPLE_RUNS, 1, RewardLevel.HARD));
            Add(quests, Quest(MissionType.BRUSH_PAST_OBSTACLE, 0, MissionScope.SINGLE_RUN, 5, RewardLevel.MEDIUM)).Enemy = EnemyObject.SPIKE_BALL;
            Add(quests, Quest(MissionType.AVOID_COINS, 0, MissionScope.SINGLE_RUN, 300, RewardLevel.MEDIUM));
            Add(quests, Quest(MissionType.PLAY_LOTTERY, 0, MissionScope.MULTIPLE_RUNS, 2, RewardLevel.EASY));
            Add(quests, Quest(MissionType.CASH_SHIELD, 0, MissionScope.MULTIPLE_RUNS, 5, RewardLevel.MEDIUM));
            Add(quests, Quest(MissionType.ENTER_CASTLE, 0, MissionScope.MULTIPLE_RUNS, 3, RewardLevel.EASY));
            Add(quests, Quest(MissionType.TOUCH_OBJECT, 0, MissionScope.SINGLE_RUN, 3, RewardLevel.MEDIUM)).Decor = DecorCollidableObject.CANDLESTICK;
            // The two hero purchases share the type BUY_HERO, are told apart by SubId 0 and 1, and
            // sit in the BUY bundle, not GENERICS.
            Add(quests, Quest(MissionType.BUY_HERO, 0, MissionScope.MULTIPLE_RUNS, 1, RewardLevel.HARD, MissionBundle.BUY)).HeroTarget = HeroToBuy.KNIGHT;
            Add(quests, Quest(MissionType.BUY_HERO, 1, MissionScope.MULTIPLE_RUNS, 1, RewardLevel.HARD, MissionBundle.BUY)).HeroTarget = HeroToBuy.ARCHER;
            // These three quests sit in their hero's bundle instead of GENERICS.
            Add(quests, Quest(MissionType.DASH_WITH_KNIGHT, 0, MissionScope.SINGLE_RUN, 5, RewardLevel.MEDIUM, MissionBundle.KNIGHT));
            Add(quests, Quest(MissionType.FLY_WITH_WIZARD, 0, MissionScope.MULTIPLE_RUNS, 1000, RewardLevel.MEDIUM, MissionBundle.WIZARD));
            Add(quests, Quest(MissionType.HOVER_WITH_ARCHER, 0, MissionScope.SINGLE_RUN, 200, RewardLevel.MEDIUM, MissionBundle.ARCHER));

            // The achievements; the game center id names them (text "achievement.<id>").
            AchievementCatalog achievements = Make("AchievementRepository").AddComponent<AchievementRepositoryBehaviour>().achievementRepository;
            // SubIds follow the order of these calls: complete_quests_1 gets 0, complete_quests_10
            // gets 1, and so on. Inserting or reordering a line shifts the SubId of every
            // achievement after it.
            Achievement(achievements, "complete_quests_1", MissionType.COMPLETE_QUESTS, 1);
            Achievement(achievements, "complete_quests_10", MissionType.COMPLETE_QUESTS, 10);
            // Several achievements pass a count of 0. Their Count is then just 0, with no target
            // number.
            Achievement(achievements, "see_all_settings", MissionType.SEE_ALL_SETTINGS, 0);
            Achievement(achievements, "die_from_ball_in_a_row", MissionType.DIE_FROM_ENEMY_IN_A_ROW, 3).Enemy = EnemyObject.SPIKE_BALL;
            Achievement(achievements, "first_place_in_rankings", MissionType.FIRST_PLACE_IN_RANKINGS, 1);
            Achievement(achievements, "die_from_fireball", MissionType.DIE_FROM_ENEMY, 5).Enemy = EnemyObject.FIREBALL;
            Achievement(achievements, "all_wizard_costumes", MissionType.BUY_ALL_COSTUMES_ONE_HERO, 0).Hero = HeroType.WIZARD;
            Achievement(achievements, "all_costumes", MissionType.BUY_ALL_COSTUMES_ALL_HEROS, 0);
            Achievement(achievements, "level_10", MissionType.MIN_LEVEL, 10);
            Achievement(achievements, "spend_10000_coins", MissionType.SPEND_MONEY, 10000);
            Achievement(achievements, "exactly_77_coins", MissionType.COLLECT_EXACT_COINS, 77);
            Achievement(achievements, "perfect_wizard", MissionType.PERFECT_WIZARD, 500).Hero = HeroType.WIZARD;
            Achievement(achievements, "quest_reset", MissionType.QUEST_RESET, 0);
            Achievement(achievements, "exactly_333_m", MissionType.RUN_DISTANCE_EXACT, 333);
            Achievement(achievements, "play_each_hero", MissionType.PLAY_WITH_EACH_HERO, 0);
            Achievement(achievements, "play_heroes_in_order", MissionType.PLAY_HEROS_IN_ORDER, 0);
            Achievement(achievements, "lose_lottery_5", MissionType.LOSE_LOTTERY, 5);
            // RUN_DISTANCE and COLLECT_COINS also appear as quest types. Here they go to the
            // achievement catalog, with their own Bundle and SubId.
            Achievement(achievements, "knight_1000_m", MissionType.RUN_DISTANCE, 1000).Hero = HeroType.KNIGHT;
            // Only this achievement sets Scope. All the others keep HeroMissionDescription's
            // default.
            Achievement(achievements, "coins_10000", MissionType.COLLECT_COINS, 10000).Scope = MissionScope.MULTIPLE_RUNS;

            GameObject progress = Make("Missions");
            // The mission and achievement managers share one object, added after both catalogs are
            // filled.
            progress.AddComponent<MissionManager>();
            progress.AddComponent<AchievementManager>();
        }

        static MissionDescription Quest(MissionType type, int variant, MissionScope scope, int count, RewardLevel reward, MissionBundle bundle = MissionBundle.GENERICS)
        {
            // Id comes from the type and SubId from the variant. For example, Quest(COLLECT_COINS,
            // 1, …) gives Id (int)COLLECT_COINS and SubId 1, and a quest left without a bundle
            // gets GENERICS.
            return new MissionDescription(type, bundle) { Scope = scope, Count = count, Reward = reward, Id = (int)type, SubId = variant };
        }

        static MissionDescription Add(MissionCatalog catalog, MissionDescription mission)
        {
            // There is no duplicate check; the same description can be added twice.
            catalog.missionDescriptions.Add(mission);
            return mission;
        }

        static HeroMissionDescription Achievement(AchievementCatalog catalog, string id, MissionType type, int count)
        {
            // SubId is read before the add, so the first achievement gets 0 and the second gets 1.
            // The id string fills both GameCenterId and BundleId.
            HeroMissionDescription achievement = new HeroMissionDescription { Type = type, Bundle = MissionBundle.ACHIEVEMENT, Count = count,
                Id = (int)type, SubId = catalog.achievementDescriptions.Count, GameCenterId = id, BundleId = id };
            catalog.achievementDescriptions.Add(achievement);
            return achievement;
        }
    }
}
