using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using brasatia.boss.dragon;
using brasatia.game.manager;
using brasatia.runner.states;
using brasatia.statistics.core;
using brasatia.statistics.mission.common;
using brasatia.statistics.mission.missions.description;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The run's extras as the start builds them: the consumable panels, boost boxes, near misses, the dragon and the prize wheel.</summary>
    public class ExtrasTests : Launch
    {
        const string StartPanel = "MenuInterfaceManager/MGame/StartConsumables/", End = "MenuInterfaceManager/MGame/EndConsumables/";

        readonly List<string> m_events = new List<string>();

        static int Coins() { return GameManager.localPlayer.wallet.TotalCoins; }

        /// <summary>Launches to home with the save's coins, level and items given by the game's own code; entities and the boss off.</summary>
        void Home(int coins = 0, int level = 1, int headStart = 0, int potion = 0, int resurrect = 0)
        {
            Start();
            Host.RunSeconds(5);
            DebugParameters.Instance.gameDebugParameters.isEntityManagerEnabled = DebugParameters.Instance.gameDebugParameters.areBossEnabled = false;
            GameManager.localPlayer.wallet.AddCoins(coins);
            GameManager.localPlayer.playerStat.Level = level;
            RunnerSingleton.Instance.HeadStartItem.Add(headStart);
            RunnerSingleton.Instance.PotionXpItem.Add(potion);
            RunnerSingleton.Instance.ResurrectionItem.Add(resurrect);
            StatisticsEventHookBehaviour.Instance.onStatisticsEvent += (type, parameter, amount) => m_events.Add(type + ":" + parameter);
        }

        static void Play()
        {
            Send("MHome", "onPressToPlayClicked");
            UntilRunning();
        }

        /// <summary>Frames until the condition holds (at most the given seconds).</summary>
        static void Until(Func<bool> condition, float seconds)
        {
            for (int i = 0; i < seconds * 60 && !condition(); i++) Host.Frame();
            Assert.True(condition());
        }

        static bool In(RunnerState state) { return RunnerStateManager.CurrentState == state; }

        /// <summary>Whether a boost of the named effect type is in effect.</summary>
        static bool Boosting(string effect)
        {
            var active = (List<BoostEffect>)typeof(BoostManager).GetField("m_activeEffects", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(BoostManager.Instance);
            return active.Any(e => e.GetType().Name == effect);
        }

        [Fact]
        public void EachBoostBoxGivesItsEffectForItsLevelsDurationAndAfterTheMagnetAnObstacleStillKills()
        {
            Home();
            GameManager.localPlayer.boostLevels.Upgrade(BoostItem.BoostType.FEVER_MODE);
            // Boost boxes only: the scene's delay between boxes cut to nothing, and a screen and more between two, so that
            // one box at a time is in sight (the manager tracks one).
            DebugParameters.Instance.gameDebugParameters.isEntityManagerEnabled = true;
            foreach (EntityIntervalSystem system in Host.Find("EntityIntervalSystems").GetComponentsInChildren<EntityIntervalSystem>(true))
            {
                Set(system, "_minBoostDelay", 0f);
                Set(system, "_maxBoostDelay", 0f);
                foreach (string interval in new[] { "m_minIntervalArray", "m_maxIntervalArray" }) Set(system, interval, new float[] { 1500, 1500, 1500 });
            }
            // A box's boost is rolled, and its duration starts, when the box appears (the last box rolled is the one granted).
            float rolledAt = 0;
            int rolledAtDistance = 0;
            EntityIntervalSystem.EntityGroupInstanciatedHandler rolled = group =>
            {
                if (group.name.StartsWith("Boost")) { rolledAt = Time.time; rolledAtDistance = CoveredDistanceComputer.Distance; }
            };
            EntityIntervalSystem.onEntityGroupInstanciated += rolled;
            string[] uses = { "_useFeverMode", "_useShield", "_useFastForward", "_useCoinMagnet" };
            Action<string> only = use => { foreach (string u in uses) Set(BoostManager.Instance, u, u == use); };
            only("_useFeverMode");
            // The interval system reads its delays when a run starts from the intro: the retry's.
            Play();
            Send("MGame", "onButtonPauseClicked");
            Send("MPause", "onButtonRetryClicked");
            UntilRunning();

            // Fever mode at level 1: 6 s.
            Until(() => Boosting("FeverModeEffect"), 10);
            float feverRolledAt = rolledAt;
            only("_useShield");
            Until(() => !Boosting("FeverModeEffect"), 10);
            Assert.InRange(Time.time - feverRolledAt, 6f, 6.05f);

            // The shield (level 0: 10 s) takes the next hit.
            Until(() => Boosting("ShieldEffect"), 20);
            only("_useFastForward");
            Assert.False(RunnerSingleton.Instance.kill(EnemyObject.AXE));
            Host.Frame();
            Assert.False(Boosting("ShieldEffect"));
            Assert.True(In(RunnerStates.Play));

            // Fast forward (level 0): 100 m at full speed.
            Until(() => Boosting("FastForwardEffect"), 10);
            only("_useCoinMagnet");
            int from = CoveredDistanceComputer.Distance;
            Assert.Equal(RunnerStateType.STATE_FAST_FORWARD, RunnerStateManager.CurrentState.type);
            Until(() => !Boosting("FastForwardEffect"), 10);
            Assert.InRange(CoveredDistanceComputer.Distance - from, 100, 103);

            // The coin magnet (level 0: radius 150, 150 m) pulls in a coin 80 px above the runner's way.
            Until(() => Boosting("CoinMagnetEffect"), 20);
            int magnetRolledAt = rolledAtDistance;
            only(null);
            Transform coin = AtRunner("Coin", 110, 80);
            Until(() => !coin.gameObject.activeSelf, 1);
            Until(() => !Boosting("CoinMagnetEffect"), 30);
            Assert.InRange(CoveredDistanceComputer.Distance - magnetRolledAt, 150, 151);
            // The runner's reach is its own again: a ball 100 px above it passes, one in its way kills.
            Until(() => In(RunnerStates.Play), 10);
            AtRunner("SpikeBall", 0, 100);
            Host.Frame();
            Assert.True(In(RunnerStates.Play));
            AtRunner("SpikeBall");
            Host.Frame();
            Assert.True(In(RunnerStates.Dead));
        }

        [Fact]
        public void ABoostBoxThatAppearsWhileAnotherIsInSightStaysHiddenAndTheMagnetTakenEnds()
        {
            Home();
            // Boost boxes only, close together: several would be in sight at once.
            DebugParameters.Instance.gameDebugParameters.isEntityManagerEnabled = true;
            foreach (EntityIntervalSystem system in Host.Find("EntityIntervalSystems").GetComponentsInChildren<EntityIntervalSystem>(true))
            {
                Set(system, "_minBoostDelay", 0f);
                Set(system, "_maxBoostDelay", 0f);
                foreach (string interval in new[] { "m_minIntervalArray", "m_maxIntervalArray" }) Set(system, interval, new float[] { 100, 100, 100 });
            }
            foreach (string use in new[] { "_useFeverMode", "_useShield", "_useFastForward" }) Set(BoostManager.Instance, use, false);
            Play();
            Send("MGame", "onButtonPauseClicked");
            Send("MPause", "onButtonRetryClicked");
            UntilRunning();

            int mostShown = 0;
            Func<bool> shownAtMostOne = () =>
            {
                mostShown = Math.Max(mostShown, UnityEngine.Object.FindObjectsOfType(typeof(BoostScript)).Count(b => ((BoostScript)b).renderer.enabled));
                return mostShown <= 1;
            };
            Until(() => !shownAtMostOne() || Boosting("CoinMagnetEffect"), 20);
            Until(() => !shownAtMostOne() || !Boosting("CoinMagnetEffect"), 30);
            Assert.Equal(1, mostShown);
        }

        [Fact]
        public void ANearMissQuestCountsACloseDodgeWithItsHint()
        {
            Home(coins: 30000);
            // Skipped from the quest screen until the near-miss quest comes.
            Send("MHome", "onMissionsButtonClicked");
            Func<bool> nearMissQuest = () => MissionManager.Instance.questLog.RunningMissions.getMissionsOfType(MissionType.BRUSH_PAST_OBSTACLE).Any();
            for (int i = 0; i < 12 && !nearMissQuest(); i++)
            {
                Send("MenuInterfaceManager/MQuest/m_quest1/m_skipButton", "OnClick");
                Host.RunSeconds(3);
            }
            Assert.Contains("m_quest1/m_descriptionLabel  label \"Dodge 5 balls closely in one run\"", ScreenDump.Dump());
            Send("MQuest", "onBackButtonPressed");
            Host.RunSeconds(1);
            Play();

            // A ball the runner passes under, out of its reach but in the ball's near-miss zone.
            Transform ball = AtRunner("SpikeBall", 150, 90);
            Host.RunSeconds(1);
            Assert.True(In(RunnerStates.Play));
            Assert.Contains("NEAR_MISS_EXIT:SPIKE_BALL", m_events);
            Assert.Equal(0.2f, MissionManager.Instance.questLog.RunningMissions.getMissionsOfType(MissionType.BRUSH_PAST_OBSTACLE).Single().Progression.getProgression());
            Transform hint = ((QuestHintBrushPast)UnityEngine.Object.FindObjectOfType(typeof(QuestHintBrushPast))).transform;
            Assert.Equal(ball.position.x, hint.position.x);
        }

        [Fact]
        public void TheDragonFliesInOnItsFloorFiresAFireballThatKillsAndFliesOut()
        {
            Home();
            var fireballDeaths = new List<float>();
            AchievementManager.Instance.onAchievementProgress += a => { if (((HeroMissionDescription)a.Description).GameCenterId == "die_from_fireball") fireballDeaths.Add(a.Progression.getProgression()); };
            // The debug switches: the boss on, floors cut short to reach it sooner.
            DebugParameters.Instance.gameDebugParameters.areBossEnabled = DebugParameters.Instance.gameDebugParameters.isDecorWidthSmall = true;
            Play();
            Until(() => m_events.Contains("DRAGON_ARRIVING:-1"), 60);
            GameObject dragon = UnityEngine.Object.FindObjectOfType(typeof(BossDragon)) is BossDragon d ? d.gameObject : null;
            Assert.Equal(BlocLayout.activeFloor.floorNumber.ToString(), dragon.name.Substring("BossDragon".Length));
            Until(() => In(RunnerStates.Dead), 30);
            Assert.Contains("HERO_DYING:FIREBALL", m_events);
            Until(() => !dragon.activeSelf, 5);
            Assert.Contains("DRAGON_FINISHED:-1", m_events);
            // A fireball death counts for its achievement when the run is over.
            Until(() => fireballDeaths.Count > 0, 15);
            Assert.Equal(new[] { 0.2f }, fireballDeaths);
        }

        [Fact]
        public void ShieldTokensPlayTheWheelWhoseStopAndCashPayAndAResurrectionContinuesTheRun()
        {
            const string Wheel = "MenuInterfaceManager/MGameOverMiniGame/";
            Home();
            Play();
            for (int i = 0; i < 7; i++) { AtRunner("ShieldToken"); Host.Frame(); }
            RunnerSingleton.Instance.kill(EnemyObject.AXE);
            Until(() => ScreenDump.Dump().Contains(Wheel + "TokenCount  label \"07\""), 20);
            // Help slides the price list in.
            Send(Wheel + "ButtonHelp", "OnClick");
            Host.RunSeconds(0.5f);
            Assert.Equal(Vector3.zero, Host.Find(Wheel + "PriceList").transform.localPosition);
            // Spins (each costs a token) until the resurrection, the coin prizes paid.
            int paid = 0;
            string prize = "";
            while (prize != "Resurrection")
            {
                Host.RunSeconds(0.5f);
                int coins = Coins();
                Send(Wheel + "ButtonStop", "OnClick");
                Host.RunSeconds(2.5f);
                prize = ScreenDump.Dump().Split('\n').Single(l => l.StartsWith(Wheel + "Result/Title  ")).Split('"')[1];
                Host.RunSeconds(2);
                if (!prize.EndsWith(" coins")) continue;
                Assert.Equal(coins + int.Parse(prize.Split(' ')[0]), Coins());
                paid++;
            }
            Assert.True(paid > 0);
            Until(() => In(RunnerStates.Play), 10);

            // The tokens left are cashed at the next death: 50 coins each, then the game is over.
            int left = MGame.runContext.ShieldsCollected;
            Assert.True(left > 0);
            Host.RunSeconds(3.5f);
            RunnerSingleton.Instance.kill(EnemyObject.AXE);
            Until(() => ScreenDump.Dump().Contains(Wheel + "TokenCount  label \"" + left.ToString("00") + "\""), 20);
            Host.RunSeconds(0.5f);
            int before = Coins();
            Send(Wheel + "ButtonCash", "OnClick");
            Assert.Equal(before + 50 * left, Coins());
            Until(() => ScreenDump.Dump().Contains("MGameOverDeathTutorial/ButtonNext"), 10);
        }

        [Fact]
        public void AtLevelThreeDeathOffersResurrectAndCanonAtTheirPricesUntilGameOver()
        {
            Home(coins: 5000, level: 3);
            Play();
            RunnerSingleton.Instance.kill(EnemyObject.AXE);
            Host.Frame();
            string screen = ScreenDump.Dump();
            Assert.Contains(End + "m_buttonCanonBlast/Buy/Label  label \"1500\"", screen);
            Assert.Contains(End + "m_buttonResurrect/Buy/Label  label \"3500\"", screen);

            Until(() => In(RunnerStates.RunFinished), 10);
            Assert.Equal(5000, Coins());
        }

        [Fact]
        public void AResurrectionTakenLateInTheOfferStillEndsTheRunOnce()
        {
            Home(level: 3, resurrect: 1);
            Play();
            RunnerSingleton.Instance.kill(EnemyObject.AXE);
            // Late in the four-second offer, when the game over is already waiting for it to close.
            Host.RunSeconds(3.5f);
            Send(End + "m_buttonResurrect", "OnClick");
            Until(() => In(RunnerStates.Play), 10);
            Host.RunSeconds(3.5f);
            RunnerSingleton.Instance.kill(EnemyObject.AXE);
            Until(() => In(RunnerStates.RunFinished), 10);
            Host.RunSeconds(10);
            Assert.Single(m_events, e => e.StartsWith("GAME_ENDED"));
        }

        [Fact]
        public void AnOwnedResurrectionAndABoughtCanonBlastContinueTheRunThenTooFewCoinsEndIt()
        {
            Home(coins: 2000, level: 3, resurrect: 1);
            Play();
            RunnerSingleton.Instance.kill(EnemyObject.AXE);
            Host.Frame();
            Assert.Contains(End + "m_buttonResurrect/Use/Label  label \"1\"", ScreenDump.Dump());
            Send(End + "m_buttonResurrect", "OnClick");
            Until(() => In(RunnerStates.Play), 10);
            Assert.Equal(0, RunnerSingleton.Instance.ResurrectionItem.Count);
            // Past the three invincible seconds after rising.
            Host.RunSeconds(3.5f);

            RunnerSingleton.Instance.kill(EnemyObject.AXE);
            Host.Frame();
            Send(End + "m_buttonCanonBlast", "OnClick");
            Assert.Equal(500, Coins());
            Until(() => In(RunnerStates.CanonBlast), 10);
            int shot = CoveredDistanceComputer.Distance;
            // The blast throws the runner on, and the offer comes again: the resurrection costs more than is left.
            ConsumableButton resurrect = Host.Find(End + "m_buttonResurrect").GetComponent<ConsumableButton>();
            Until(() => resurrect.buttonCollider.enabled, 10);
            Until(() => CoveredDistanceComputer.Distance > shot + 20, 4);
            Assert.Contains(End + "m_buttonResurrect/Buy/Label  label \"3500\"", ScreenDump.Dump());
            // Short of coins, the store's coin pack is offered in a native alert; cancelled, the offer runs out.
            Send(End + "m_buttonResurrect", "OnClick");
            Assert.Equal("showAlert Not enough coins!|Buy 40000 coins for $1.99?|Buy|Cancel", EtceteraAndroid.calls.Last());
            Assert.True(EtceteraAndroid.PressAlertButton("Cancel"));
            Until(() => In(RunnerStates.RunFinished), 10);
            Assert.Equal(500, Coins());
        }

        [Fact]
        public void TheStartPanelShowsTheCountsAHeadStartRunsAheadAndThePotionDoublesTheXp()
        {
            Home(headStart: 1, potion: 2);
            Play();
            string screen = ScreenDump.Dump();
            Assert.Contains(StartPanel + "m_buttonHeadStart/Use/Label  label \"1\"", screen);
            Assert.Contains(StartPanel + "m_buttonPotionXP/Use/Label  label \"2\"", screen);
            Send(StartPanel + "m_buttonHeadStart", "OnClick");
            Assert.Equal(RunnerStateType.STATE_FAST_FORWARD, RunnerStateManager.CurrentState.type);
            int before = CoveredDistanceComputer.Distance;
            Host.RunSeconds(1);
            Assert.True(CoveredDistanceComputer.Distance > before + 50);

            Send("MGame", "onButtonPauseClicked");
            Send("MPause", "onButtonRetryClicked");
            UntilRunning();
            Assert.DoesNotContain(StartPanel + "m_buttonHeadStart/", ScreenDump.Dump());
            Send(StartPanel + "m_buttonPotionXP", "OnClick");
            Assert.Equal(1, RunnerSingleton.Instance.PotionXpItem.Count);
            int xp = XpProgression.GetCurrentXP();
            RunnerSingleton.Instance.kill(EnemyObject.AXE);
            Until(() => In(RunnerStates.RunFinished), 10);
            // The first death's tutorial, the head start's 30 m quest, then the score.
            Send("MenuInterfaceManager/MGameOver/MGameOverDeathTutorial/ButtonNext", "OnClick");
            Host.RunSeconds(1);
            Send("MenuInterfaceManager/MGameOver/MGameOverQuestOver/ButtonNext", "OnClick");
            Host.RunSeconds(8);
            Assert.Contains("m_spriteSliderXPForeground  sprite game_over_score_gold_gauge_frontground", ScreenDump.Dump());
            Assert.Equal(xp + 2 * XpProgression.GetXPWonFromDistance(CoveredDistanceComputer.Distance), XpProgression.GetCurrentXP());
        }
    }
}
