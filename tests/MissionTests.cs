/*
 * Runs quests, achievements and XP on a launched game scene. Statistics events are fed straight to
 * StatisticsEventHookBehaviour by a Send overload declared here; calls with two strings still
 * reach Launch.Send. Some tests build mission progressions directly with MissionProgressionFactory
 * and feed them events themselves. Relaunch checks what the prefs file keeps of quest progress and
 * unlocked achievements.
 */
using System.Linq;
using brasatia.model;
using brasatia.statistics.core;
using brasatia.statistics.mission.common;
using brasatia.statistics.mission.missions.description;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Quests, achievements and XP as the game scene joins them: MissionManager and AchievementManager
    /// on the scene's pools, fed by the scene's statistics hook.
    /// </summary>
    public class MissionTests : Launch
    {
        /// <summary>Launches and waits for the loader to bring in the game scene.</summary>
        MissionManager LaunchGame()
        {
            Start();
            // Three seconds for the loader to bring in the game scene before its MissionManager is
            // used.
            Host.RunSeconds(3);
            return MissionManager.Instance;
        }

        static void Send(StatisticsEventType type, int amount, object parameter = null)
        {
            // With no parameter the event carries -1; the amount is passed last.
            StatisticsEventHookBehaviour.Instance.dispatchEvent(type, parameter ?? -1, amount);
        }

        static MissionType[] Quests(MissionManager missions)
        {
            // The types of the running quests in slot order.
            return missions.questLog.RunningMissions.Select(m => m.Description.Type).ToArray();
        }

        [Fact]
        public void AFreshGameShowsThreeGenericQuestsWithOneRunQuestAtMost()
        {
            var missions = LaunchGame();

            Assert.Equal(new[] { MissionType.RUN_DISTANCE, MissionType.COLLECT_COINS, MissionType.KILL_ENEMIES }, Quests(missions));
            // Slots 0 to 2 are filled and slot 3 is empty.
            Assert.Null(missions.questLog.RunningMissions.getMission(3));
        }

        [Fact]
        public void ARunEventMovesTheQuestThatListensForIt()
        {
            var missions = LaunchGame();
            // 40 coins take the collect-coins quest in slot 1 to 0.4, so its goal is 100; the
            // run-distance quest in slot 0 stays at 0.
            Send(StatisticsEventType.COIN, 40);

            Assert.Equal(0.4f, missions.questLog.RunningMissions.getMission(1).Progression.getProgression());
            Assert.Equal(0f, missions.questLog.RunningMissions.getMission(0).Progression.getProgression());
        }

        [Fact]
        public void ACompletedQuestPaysItsRewardOnceAndTheNextQuestComes()
        {
            var missions = LaunchGame();
            int coins = GameManager.localPlayer.wallet.TotalCoins;
            Send(StatisticsEventType.COIN, 100);
            Send(StatisticsEventType.COIN, 100);
            Assert.True(missions.hasFinishedMissions());

            // The second call finds nothing left to replace: the wallet rises by 200 in all, the
            // coin quest leaves and COLLECT_SHIELDS joins at the end.
            missions.replaceFinishedMissions();
            missions.replaceFinishedMissions();
            Assert.Equal(coins + 200, GameManager.localPlayer.wallet.TotalCoins);
            Assert.Equal(new[] { MissionType.RUN_DISTANCE, MissionType.KILL_ENEMIES, MissionType.COLLECT_SHIELDS }, Quests(missions));
        }

        [Fact]
        public void AnAchievementUnlocksOnceQueuesItsBannerAndStaysUnlocked()
        {
            LaunchGame();
            // 100 coins complete the coin quest, and that completion unlocks the first quest-count
            // achievement, whose banner is queued before the quest's.
            Send(StatisticsEventType.COIN, 100);

            var banners = InGameNotificationManager.Instance;
            var unlocked = Assert.IsType<InGameNotificationManager.AchievementCompletedNotification>(banners.getNextNotification());
            Assert.IsType<InGameNotificationManager.QuestCompletedNotification>(banners.getNextNotification());
            Assert.Equal("complete_quests_1", ((HeroMissionDescription)unlocked.mission.Description).GameCenterId);

            Relaunch();
            LaunchGame();
            while (InGameNotificationManager.Instance.hasPendingNotification()) InGameNotificationManager.Instance.getNextNotification();
            Send(StatisticsEventType.QUEST, 1);
            Assert.False(InGameNotificationManager.Instance.hasPendingNotification());
        }

        [Fact]
        public void XpRaisesTheLevelAndTheLastLevelIsFull()
        {
            LaunchGame();
            // The XP for 1000 metres plus 100 reaches level 2.
            XpProgression.AddXP(XpProgression.GetXPWonFromDistance(1000) + 100);
            Assert.Equal(2, XpProgression.GetProgress(XpProgression.GetCurrentXP()).level);

            // At level 100 the bar is full and further XP counts as 0 percent.
            XpProgression.SetXpFromLevel(100);
            Assert.Equal(1f, XpProgression.GetProgress(XpProgression.GetCurrentXP()).progression);
            Assert.Equal(0f, XpProgression.GetPourcentageOfXpWon(XpProgression.GetCurrentXP(), 50));
        }

        [Fact]
        public void SavedQuestsComeBackWithSeveralRunProgressCompletionAndHistory()
        {
            var missions = LaunchGame();
            Send(StatisticsEventType.KILL_ENEMY, 4);
            // Two distance events of 200 and 300 add up across runs, then the coin quest in slot 1
            // is skipped.
            Send(StatisticsEventType.DISTANCE, 200);
            Send(StatisticsEventType.DISTANCE, 300);
            missions.skipMission(missions.questLog.RunningMissions.getMission(1));
            Relaunch();

            missions = LaunchGame();
            Assert.Equal(new[] { MissionType.RUN_DISTANCE, MissionType.KILL_ENEMIES, MissionType.COLLECT_SHIELDS }, Quests(missions));
            // After the relaunch the 500 metres have completed slot 0, and 4 kills show as 0.4 on
            // the kill quest, with one finished quest and two completed in total.
            Assert.True(missions.questLog.RunningMissions.getMission(0).IsCompleted);
            Assert.Single(missions.getFinishedMissions());
            Assert.Equal(0.4f, missions.questLog.RunningMissions.getMission(1).Progression.getProgression());
            Assert.Equal(2, missions.getGlobalProgression().CompletedQuestCount);
        }

        [Fact]
        public void ResettingAllQuestsKeepsTheLiveOnesAndCountsForItsAchievement()
        {
            var missions = LaunchGame();
            Send(StatisticsEventType.COIN, 100);
            while (InGameNotificationManager.Instance.hasPendingNotification()) InGameNotificationManager.Instance.getNextNotification();
            // Reset keeps three running quests and the one finished quest, and queues the
            // quest-reset achievement.
            missions.resetAllMissions();

            Assert.Equal(3, missions.questLog.RunningMissions.Count);
            Assert.Single(missions.getFinishedMissions());
            var unlocked = (InGameNotificationManager.AchievementCompletedNotification)InGameNotificationManager.Instance.getNextNotification();
            Assert.Equal(MissionType.QUEST_RESET, unlocked.mission.Description.Type);
        }

        [Fact]
        public void ASingleRunGoalStartsAgainEachRunWhileASeveralRunGoalKeepsItsProgress()
        {
            LaunchGame();
            var factory = new MissionProgressionFactory();
            var single = factory.create(new MissionDescription(MissionType.RUN_DISTANCE) { Count = 10, Scope = MissionScope.SINGLE_RUN });
            var several = factory.create(new MissionDescription(MissionType.RUN_DISTANCE) { Count = 10, Scope = MissionScope.MULTIPLE_RUNS });
            single.onStatisticsEvent(StatisticsEventType.DISTANCE, -1, 5);
            several.onStatisticsEvent(StatisticsEventType.DISTANCE, -1, 5);
            // After reset the single-run goal is back to 0, while the several-run goal keeps 5 of
            // 10, that is 0.5.
            single.reset();
            several.reset();

            Assert.Equal(0f, single.getProgression());
            Assert.Equal(0.5f, several.getProgression());
        }

        [Fact]
        public void AHeroQuestCountsOnlyRunsPlayedWithItsHero()
        {
            LaunchGame();
            var progression = new MissionProgressionFactory().create(new MissionDescription(MissionType.DASH_WITH_KNIGHT, MissionBundle.KNIGHT) { Count = 2 });
            var dispatcher = new StatisticsEventDispatcher(StatisticsEventHookBehaviour.Instance);
            dispatcher.addStatisticsEventListener(progression);
            // The progression is added to the dispatcher and the dispatcher registers on the hook,
            // so events sent below reach it.
            dispatcher.addStatisticsEventListeners();

            // The dash after the wizard is not counted; the one after the knight is, giving 1 of
            // 2, that is 0.5.
            Send(StatisticsEventType.HERO_PLAYED, 1, HeroType.WIZARD);
            Send(StatisticsEventType.KNIGHT_DASH, 1);
            Send(StatisticsEventType.HERO_PLAYED, 1, HeroType.KNIGHT);
            Send(StatisticsEventType.KNIGHT_DASH, 1);

            Assert.Equal(0.5f, progression.getProgression());
        }

        [Fact]
        public void ARunOfTheArcherAlonePast333MReportsNoProgressForEachHeroNorExactly333M()
        {
            // Clears the recorded calls, then selects the character stored as 2 before the launch
            // reads it.
            PlayGameServices.calls.Clear();
            PlayerPrefsStore.SetInt("PREF_CHARACTER_SELECTED", 2);
            LaunchGame();
            Send("MHome", "onAchievementsButtonClicked");   // signs in to the game center
            Send("MHome", "onPressToPlayClicked");
            UntilRunning();
            Send(StatisticsEventType.DISTANCE, 400);
            // Ends the run with 400 metres, and ten seconds let the game over report its
            // achievements.
            RunnerSingleton.Instance.kill(EnemyObject.AXE);
            Host.RunSeconds(10);

            // Each recorded call is "incrementAchievement", then a space, then the id, so the
            // second field is the id.
            var reported = PlayGameServices.calls.Where(c => c.StartsWith("incrementAchievement ")).Select(c => c.Split(' ')[1]).ToArray();
            Assert.NotEmpty(reported);
            Assert.DoesNotContain("play_each_hero", reported);
            Assert.DoesNotContain("exactly_333_m", reported);
        }

        [Fact]
        public void AHeroPurchaseQuestNamesTheHeroToBuyNotTheOneWithItsNumber()
        {
            var quest = new MissionDescription(MissionType.BUY_HERO, MissionBundle.BUY) { HeroTarget = HeroToBuy.ARCHER };

            // The descriptor wraps the hero-purchase descriptor in a several-runs one, and
            // HeroToBuy.ARCHER must give HeroType.ARCHER.
            Assert.Equal(HeroType.ARCHER, ((BuyHeroDescriptor)((SeveralRunsDescriptor)quest.getMissionDescriptor()).missionDescriptor).heroType);
        }
    }
}
