/*
 * Plays whole runs of the game through the Launch base: each scenario launches, advances simulated
 * time with Host, injects presses and asserts on the runner's state, position, height, speed and
 * distance and on the screen dump. Home saves the hero choice, launches, and only after five
 * seconds switches the debug flags and starts recording statistics event types into events, which
 * later asserts search with Contains. PlayFromHome adds the home play press, and UntilPlaying
 * waits until the runner is moving. The speed, distance and input tests skip the launch: they
 * build a computer themselves, set the runner state directly and step it with Frames.
 */
using System.Collections.Generic;
using brasatia.model;
using brasatia.statistics.core;
using brasatia.statistics.mission.missions.description;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RunTests : Launch
    {
        /// <summary>
        /// Holds the type of every statistics event raised after Home subscribes. xUnit builds a
        /// new instance for each test, so each test starts with an empty list.
        /// </summary>
        readonly List<StatisticsEventType> events = new List<StatisticsEventType>();

        /// <summary>
        /// Read again on every access, so it follows whichever transform the singleton holds at
        /// that moment.
        /// </summary>
        static Transform Runner { get { return RunnerSingleton.Instance.transform; } }

        /// <summary>Launches with the saved hero and waits for home. The debug switches keep entities from spawning
        /// (their random pick-ups would change the run) and the boss away (its fireballs kill).</summary>
        void Home(int hero)
        {
            // Written before Start so the choice is saved when the game launches; the hero asserts
            // tie 0 to the knight, 1 to the wizard and 2 to the archer.
            PlayerPrefsStore.SetInt("PREF_CHARACTER_SELECTED", hero);
            Start();
            Host.RunSeconds(5);
            // A chained assignment that sets both flags to false. They change only after the five
            // seconds of launch, before any run starts.
            DebugParameters.Instance.gameDebugParameters.isEntityManagerEnabled = DebugParameters.Instance.gameDebugParameters.areBossEnabled = false;
            // Only the type is kept; the parameter and amount are dropped.
            StatisticsEventHookBehaviour.Instance.onStatisticsEvent += (type, parameter, amount) => events.Add(type);
        }

        /// <summary>Presses to play on home, as `send MHome onPressToPlayClicked`.</summary>
        void PlayFromHome(int hero)
        {
            Home(hero);
            // global:: is needed because the unqualified name Start inside this class resolves to
            // the inherited Start method, not to the Start namespace.
            global::Start.Program.Send("MHome", "onPressToPlayClicked", null);
        }

        /// <summary>Runs until the runner has played for a second past the start gate.</summary>
        static void UntilPlaying()
        {
            UntilRunning();
            // One second past the point where UntilRunning returns.
            Host.RunSeconds(1);
        }

        [Fact]
        public void PlayFromHomeWalksInShowsGoThenRunsFasterAndFaster()
        {
            PlayFromHome(0);
            // One second in, the runner is still walking in, so the state is still Intro.
            Host.RunSeconds(1);
            Assert.Equal(RunnerStates.Intro, RunnerStateManager.CurrentState);
            float walkIn = Runner.position.x;
            // In the next 1.5 seconds the runner must move more than 500 units right while the
            // countdown shows its go sprite.
            Host.RunSeconds(1.5f);
            Assert.True(Runner.position.x > walkIn + 500);
            Assert.Contains("m_spriteGameCountdown  sprite game_start_go", ScreenDump.Dump());

            UntilPlaying();
            Assert.Contains(StatisticsEventType.STAGE_ENTERED, events);
            // Sampled after play has begun. Three seconds later the speed must be strictly higher,
            // and more than 30 meters must be covered.
            float speed = RunnerSingleton.Instance.ActiveRunner.SpeedComputer.getCurrentSpeed();
            Host.RunSeconds(3);
            Assert.True(RunnerSingleton.Instance.ActiveRunner.SpeedComputer.getCurrentSpeed() > speed);
            Assert.True(CoveredDistanceComputer.Distance > 30);
        }

        [Fact]
        public void QuickStartFromTheLeaderboardSkipsTheWalkInAndRetryFromPauseStartsAgain()
        {
            Home(0);
            // What the leaderboard's play button calls.
            ApplicationManager.Instance.playStandardRun(true);
            // One frame is enough for the quick start to place the runner; a walk-in would start
            // much further left.
            Host.Frame();
            // Quick start: the runner stands just left of the intro gate.
            Assert.Equal(RunnerStates.Intro, RunnerStateManager.CurrentState);
            Assert.InRange(Runner.position.x, 900, 1100);
            UntilPlaying();

            global::Start.Program.Send("MGame", "onButtonPauseClicked", null);
            // While paused, the x position must stay exactly the same for a whole second.
            float paused = Runner.position.x;
            Host.RunSeconds(1);
            Assert.Equal(paused, Runner.position.x);
            global::Start.Program.Send("MPause", "onButtonRetryClicked", null);
            // Waits up to 180 frames, three seconds at the 60 frames a second the minute-long
            // loops assume, and stops early once the retried run is back in Intro.
            for (int i = 0; i < 180 && RunnerStateManager.CurrentState != RunnerStates.Intro; i++) Host.Frame();
            Assert.Equal(RunnerStates.Intro, RunnerStateManager.CurrentState);
            // The retry moves the runner more than 1000 units left of where it paused and resets
            // the covered distance to 0.
            Assert.True(Runner.position.x < paused - 1000);
            Assert.Equal(0, CoveredDistanceComputer.Distance);
            UntilPlaying();
        }

        [Fact]
        public void TheKnightJumpsWhileHeldAndAPressInTheAirDashes()
        {
            PlayFromHome(0);
            UntilPlaying();
            Assert.Equal(HeroType.KNIGHT, RunnerSingleton.Instance.ActiveRunner.getHeroType());
            float ground = Runner.position.y;
            // Held for half a second, then released. After 0.3 seconds more the knight must be
            // over 200 units above the ground.
            Host.Press(new Vector2(240, 400));
            Host.RunSeconds(0.5f);
            Host.Release();
            Host.RunSeconds(0.3f);
            Assert.True(Runner.position.y > ground + 200);

            // A tap while still in the air must raise a dash event. After 1.5 seconds the knight
            // is back on the ground, equal once both heights are rounded to whole units.
            Host.Tap(new Vector2(240, 400));
            Assert.Contains(StatisticsEventType.KNIGHT_DASH, events);
            Host.RunSeconds(1.5f);
            Assert.Equal(ground, Runner.position.y, 0);

            // The next jump puffs its smoke again, from full size down.
            ParticleEmitter smoke = RunnerSingleton.Instance.ActiveRunner.Runner.smokeParticleJump.GetComponentInChildren<ParticleEmitter>();
            bool puffed = false;
            // smallest starts at float.MaxValue and largest at 0, so the first frame sets both. A
            // smoke size that shrinks during the puff leaves smallest below largest.
            float smallest = float.MaxValue, largest = 0;
            Host.Press(new Vector2(240, 400));
            for (int i = 0; i < 12; i++)
            {
                Host.Frame();
                puffed |= smoke.emit;
                smallest = Mathf.Min(smallest, smoke.maxSize);
                largest = Mathf.Max(largest, smoke.maxSize);
            }
            Host.Release();
            Assert.True(puffed);
            Assert.True(smallest < largest);
        }

        [Fact]
        public void TheWizardFliesUpWhileHeldAndFallsBackWhenReleased()
        {
            PlayFromHome(1);
            UntilPlaying();
            Assert.Equal(HeroType.WIZARD, RunnerSingleton.Instance.ActiveRunner.getHeroType());
            float ground = Runner.position.y;
            // Holding for 0.6 seconds must lift the wizard more than 150 units. Two seconds after
            // release it is back on the ground, rounded to whole units.
            Host.Press(new Vector2(240, 400));
            Host.RunSeconds(0.6f);
            float flying = Runner.position.y;
            Assert.True(flying > ground + 150);
            Host.Release();
            Host.RunSeconds(2);
            Assert.Equal(ground, Runner.position.y, 0);
            Assert.Contains(StatisticsEventType.WIZARD_DELTA_DISTANCE_FLOWN, events);
        }

        [Fact]
        public void TheWizardHeldThroughAFloorStaysInsideItAndJumpsToTheNextFloor()
        {
            PlayFromHome(1);
            UntilPlaying();
            // top starts at ground height and keeps the highest y seen. The loop holds the press
            // for up to 3600 frames and stops when a transition begins.
            float floor = BlocLayout.BlocY, top = floor;
            Host.Press(new Vector2(240, 400));
            for (int i = 0; i < 60 * 60 && RunnerStateManager.CurrentState != RunnerStates.BeforeTransition; i++)
            {
                Host.Frame();
                top = Mathf.Max(top, Runner.position.y);
            }
            // Held under the ceiling, a floor (720) above the ground.
            Assert.Equal(floor + 720 - 50, top, 0);
            // Waits up to 600 frames for the next floor to be in play. One second later BlocY must
            // differ from the starting floor, with the runner standing 50 above it.
            for (int i = 0; i < 10 * 60 && RunnerStateManager.CurrentState != RunnerStates.Play; i++) Host.Frame();
            Host.RunSeconds(1);
            Assert.NotEqual(floor, BlocLayout.BlocY);
            Assert.Equal(BlocLayout.BlocY + 50, Runner.position.y, 0);
        }

        [Fact]
        public void TheArcherJumpsThenHoversOnASecondPressAndFallsWhenReleased()
        {
            PlayFromHome(2);
            UntilPlaying();
            Assert.Equal(HeroType.ARCHER, RunnerSingleton.Instance.ActiveRunner.getHeroType());
            Rigidbody body = Runner.GetComponent<Rigidbody>();
            // The first press and release make a plain jump; half a second later the archer must
            // be falling.
            Host.Press(new Vector2(240, 400));
            Host.RunSeconds(0.6f);
            Host.Release();
            Host.RunSeconds(0.5f);
            Assert.True(body.velocity.y < 0);
            Host.Press(new Vector2(240, 400));
            Host.RunSeconds(0.1f);
            // Sampled 0.1 seconds into the second press, once the hover is under way.
            float hovering = body.velocity.y;
            Host.RunSeconds(0.3f);
            // Hovering, gravity is cut to 0.3 (2200 to 660): over 0.3 s the fall gains 200, once released 660.
            Assert.Equal(hovering - 198, body.velocity.y, 0);
            Host.Release();
            // After release, full gravity adds 2200 × 0.3 = 660 to the 198 already gained, so the
            // speed drops by about 858, below the 800 margin.
            Host.RunSeconds(0.3f);
            Assert.True(body.velocity.y < hovering - 800);
            Assert.Contains(StatisticsEventType.ARCHER_DELTA_DISTANCE_GLIDED, events);
        }

        [Fact]
        public void FloorsFollowEachOtherThroughTransitionsUpAndDownWithTheCamera()
        {
            PlayFromHome(0);
            UntilPlaying();
            HashSet<float> floors = new HashSet<float>();
            int playing = 0;
            // Watches for up to 3600 frames, about a minute.
            for (int i = 0; i < 60 * 60; i++)
            {
                Host.Frame();
                // Counts consecutive Play frames and resets to 0 on any other state, so the checks
                // below only run from the 60th frame of each stretch of play.
                playing = RunnerStateManager.CurrentState == RunnerStates.Play ? playing + 1 : 0;
                if (playing < 60) continue;
                // A second into each floor the runner runs on it and the camera stands level with it.
                floors.Add(BlocLayout.BlocY);
                Assert.Equal(BlocLayout.BlocY + 50, Runner.position.y, 0);
                Assert.Equal(BlocLayout.BlocY, Camera.main.transform.position.y, 0);
            }
            // Middle, then top or bottom, back to middle, and the other way.
            Assert.True(StandardRunDecorSectionFactory.LevelIndex >= 4);
            // Every floor seen must be one of these three heights, and each must appear at least
            // once.
            Assert.Equal(new HashSet<float> { -720, 0, 720 }, floors);
        }

        [Fact]
        public void ADeadRunnerSlidesToAStopTheEndOfferTimesOutAndGameOverShowsTheDistance()
        {
            PlayFromHome(0);
            UntilPlaying();
            // kill must report success, and the state must be Dead at once. Ten seconds later the
            // run must be finished.
            Assert.True(RunnerSingleton.Instance.kill(EnemyObject.AXE));
            Assert.Equal(RunnerStates.Dead, RunnerStateManager.CurrentState);
            Host.RunSeconds(10);

            Assert.Equal(RunnerStates.RunFinished, RunnerStateManager.CurrentState);
            Assert.Contains(StatisticsEventType.HERO_DEAD, events);
            // Clicking the death tutorial's next button leads on to the game over score.
            global::Start.Program.Send("MenuInterfaceManager/MGameOver/MGameOverDeathTutorial/ButtonNext", "OnClick", null);
            Host.RunSeconds(3);
            string screen = ScreenDump.Dump();
            // The score label shows the covered distance followed by M. Zero coins and guards are
            // expected because Home keeps entities from spawning.
            Assert.Contains("MGameOverScore/m_labelScore  label \"" + CoveredDistanceComputer.Distance + "M\"", screen);
            Assert.Contains("MGameOverScore/m_labelDetails  label \"Coins: 0  Guards: 0\"", screen);
        }
        /// <summary>
        /// Advances Host one frame, then calls update on the computer by hand. The computer built
        /// in these tests is updated only here, and it reads the state of the frame just played.
        /// </summary>
        static void Frames(brasatia.runner.speed.RunnerSpeedComputer speed, int frames)
        {
            for (int i = 0; i < frames; i++) { Host.Frame(); speed.update(); }
        }

        [Fact]
        public void SpeedGrowsOnlyInPlayUpToItsCapAndATransitionCutsItNoLowerThanTheLastFloors()
        {
            RunnerStateManager.SetState(RunnerStates.Intro);
            AcceleratingSpeedComputer speed = new AcceleratingSpeedComputer(600, 620, 12, 0.25f);
            Frames(speed, 60);
            // In Intro the speed stays at the starting 600.
            Assert.Equal(600f, speed.getCurrentSpeed());

            RunnerStateManager.SetState(RunnerStates.Play);
            Frames(speed, 60);
            // A landscape phone is wider than 1.4:1, so the speed grows by the given 12 a second (5 below it).
            Assert.Equal(612f, speed.getCurrentSpeed(), 2);
            // Ten more seconds would add 120, but the speed stops at the 620 cap.
            Frames(speed, 600);
            Assert.Equal(620f, speed.getCurrentSpeed());

            // Adjusting after a transition brings the speed from 620 back down to 600.
            speed.adjustSpeedAfterTransition();
            Assert.Equal(600f, speed.getCurrentSpeed());
        }

        [Fact]
        public void AfterDeathTheSpeedFallsLinearlyToZeroOverATimeSetByTheHeight()
        {
            RunnerStateManager.SetState(RunnerStates.Dead);
            DecayingSpeedComputer speed = new DecayingSpeedComputer(600, 200);
            Frames(speed, 60);
            // From 600, one second in Dead takes the speed to 400, a loss of 200 a second, so it
            // reaches zero at 3 seconds. After 2.5 seconds more it is exactly 0 and does not go
            // below.
            Assert.Equal(400f, speed.getCurrentSpeed(), 1);
            Frames(speed, 150);
            Assert.Equal(0f, speed.getCurrentSpeed());

            RunnerStateManager.SetState(RunnerStates.CanonBlast);
            // With 0 as the second argument in CanonBlast, one second takes 600 to 450, a loss of
            // 150 a second.
            speed = new DecayingSpeedComputer(600, 0);
            Frames(speed, 60);
            Assert.Equal(450f, speed.getCurrentSpeed(), 1);
        }

        [Fact]
        public void DistanceCountsMetersFromWhereTheRunnerEntersPlayAndSendsEachGain()
        {
            // A separate hook that adds up the amounts of DISTANCE events only.
            StatisticsEventHookBehaviour hook = new GameObject("hook").AddComponent<StatisticsEventHookBehaviour>();
            int sent = 0;
            hook.onStatisticsEvent += (type, parameter, amount) => { if (type == StatisticsEventType.DISTANCE) sent += amount; };
            RunnerStateManager.SetState(RunnerStates.Init);
            GameObject runner = new GameObject("runner");
            runner.AddComponent<CoveredDistanceComputer>();
            RunnerStateManager.SetState(RunnerStates.Intro);
            runner.transform.position = new Vector3(1000, 0, 0);
            // In Intro, a frame counts nothing, even after the move to x 1000.
            Host.Frame();
            Assert.Equal(0, CoveredDistanceComputer.Distance);

            RunnerStateManager.SetState(RunnerStates.Play);
            runner.transform.position = new Vector3(2000, 0, 0);
            Host.Frame();
            runner.transform.position = new Vector3(3000, 0, 0);
            Host.Frame();
            // Two Play frames, with the runner moved 1000 units right each time, give 36 meters.
            // The amounts sent add up to the same 36, so each gain is sent exactly once.
            Assert.Equal(36, CoveredDistanceComputer.Distance);
            Assert.Equal(36, sent);

            // The next run starts from 0 when the runner is enabled again.
            runner.SetActive(false);
            Assert.Equal(36, CoveredDistanceComputer.Distance);
            runner.SetActive(true);
            Assert.Equal(0, CoveredDistanceComputer.Distance);
        }

        [Fact]
        public void ATouchIsPressedOnItsFirstFrameAndTouchedUntilReleased()
        {
            Host.Press(new Vector2(10, 20));
            Host.Frame();
            // On the first frame of a touch it is both pressed and touched. The screen point comes
            // back as a Vector3 with z 0.
            Assert.True(InputManager.IsPressed() && InputManager.IsTouched());
            Assert.Equal(new Vector3(10, 20, 0), InputManager.GetTouchPosition());
            Host.Frame();
            // From the second frame on it is touched but no longer pressed. The frame after
            // release it is neither.
            Assert.False(InputManager.IsPressed());
            Assert.True(InputManager.IsTouched());
            Host.Release();
            Host.Frame();
            Assert.False(InputManager.IsTouched());
        }
    }
}
