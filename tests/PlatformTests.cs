/*
 * Launches the game with environment settings, then checks what the platform plug-in classes
 * recorded in their static call, event and notification lists, which tests clear before launching.
 * It also checks the developer tools the start enables from RUNNER_DEV_TOOLS and related settings.
 * Setting records each variable it sets, and Dispose clears them before the base class removes the
 * prefs and server files. Home launches and waits five seconds. RunAndDie starts a run from home,
 * kills the runner at once and leaves ten seconds for the game over.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using brasatia.model;
using brasatia.statistics.mission.missions.description;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// What a launch hands the platform plug-ins (game center, analytics, notifications, rating prompt), as their
    /// stand-ins take it, and the developer tools the start adds from its settings.
    /// </summary>
    public class PlatformTests : Launch
    {
        /// <summary>
        /// Holds the names set through Setting, so that Dispose can clear each one and the next
        /// test's launch does not see them.
        /// </summary>
        readonly List<string> settings = new List<string>();

        /// <summary>A setting of the start for this test only.</summary>
        void Setting(string name, string value)
        {
            Environment.SetEnvironmentVariable(name, value);
            settings.Add(name);
        }

        public override void Dispose()
        {
            foreach (string name in settings) Environment.SetEnvironmentVariable(name, null);
            base.Dispose();
        }

        void Home()
        {
            Start();
            Host.RunSeconds(5);
        }

        /// <summary>From home, a run whose runner a ball kills at once; the game over's steps follow.</summary>
        static void RunAndDie()
        {
            Send("MHome", "onPressToPlayClicked");
            UntilRunning();
            // The run must accept the kill, or the game over steps that the callers rely on would
            // never appear.
            Assert.True(RunnerSingleton.Instance.kill(EnemyObject.SPIKE_BALL));
            Host.RunSeconds(10);
        }

        [Fact]
        public void GameCenterSignsInShowsItsScreensTakesTheRunsDistanceAndAchievementPercentages()
        {
            PlayGameServices.calls.Clear();
            Home();
            var held = new Dictionary<string, int>();   // each achievement's percentage as the game holds it
            // held is filled from the game's own progress and success events: the percentage each
            // achievement reached, compared later with what was sent.
            AchievementManager.Instance.onAchievementProgress += a => held[((HeroMissionDescription)a.Description).BundleId] = (int)(a.GetLastProgress() * 100f);
            AchievementManager.Instance.onAchievementSuccess += a => held[((HeroMissionDescription)a.Description).BundleId] = 100;
            Send("MHome", "onAchievementsButtonClicked");   // not signed in yet: signs in only
            Send("MHome", "onAchievementsButtonClicked");
            RunAndDie();
            // The game over shows a series of steps, each with a ButtonNext. Each pass clicks the
            // first one found, its path cut just after "/ButtonNext" (11 characters). The loop
            // stops when none is left or after eight passes.
            for (int i = 0; i < 8; i++)
            {
                string next = ScreenDump.Dump().Split('\n').FirstOrDefault(l => l.StartsWith("MenuInterfaceManager/MGameOver/") && l.Contains("/ButtonNext "));
                if (next == null) break;
                Send(next.Substring(0, next.IndexOf("/ButtonNext") + 11), "OnClick");
                Host.RunSeconds(3);
            }
            Send("MenuInterfaceManager/MLeaderboard/interfaceCommon/ButtonGameCenter", "OnClick");

            List<string> calls = PlayGameServices.calls;
            // Filtered to sign-in and show-achievements calls, the list must be exactly these two
            // in order: the first message only signed in, and the second showed achievements.
            Assert.Equal(new[] { "authenticate", "showAchievements" }, calls.Where(c => c == "authenticate" || c.StartsWith("showAchievements")));
            // Single requires exactly one score submission, ending with the run's covered
            // distance. Its second word is the leaderboard id reused in the showLeaderboard check.
            string submitted = calls.Single(c => c.StartsWith("submitScore "));
            Assert.EndsWith(" " + CoveredDistanceComputer.Distance, submitted);
            Assert.Contains(calls, c => c.StartsWith("showLeaderboard " + submitted.Split(' ')[1] + " AllTime: "));
            // The third word of each incrementAchievement call is the step sent, and every step
            // must lie between 0 and 100.
            int[] steps = calls.Where(c => c.StartsWith("incrementAchievement ")).Select(c => int.Parse(c.Split(' ')[2])).ToArray();
            Assert.NotEmpty(steps);
            Assert.All(steps, s => Assert.InRange(s, 0, 100));

            // A second run: what each achievement was sent adds up to what the game holds, not more.
            Send("MLeaderboardCommon", "onPlayButtonClicked");
            UntilRunning();
            Assert.True(RunnerSingleton.Instance.kill(EnemyObject.SPIKE_BALL));
            Host.RunSeconds(10);
            // Over both runs, the steps sent for each achievement must add up to the last
            // percentage held, so each call sends only the gain since the last one.
            foreach (KeyValuePair<string, int> achievement in held)
                Assert.Equal(achievement.Value, calls.Where(c => c.StartsWith("incrementAchievement " + achievement.Key + " ")).Sum(c => int.Parse(c.Split(' ')[2])));
        }

        [Fact]
        public void ALaunchAndARunSendTheirPageRunAndCoinEventsAndStartAKontagentSession()
        {
            FlurryPluginAndroid.events.Clear();
            KontagentBinding.events.Clear();
            Home();
            RunAndDie();

            List<string> events = FlurryPluginAndroid.events;
            // startSession must be the first event recorded after the list was cleared.
            Assert.Equal("startSession", events[0]);
            Assert.Contains("Page_Home", events);
            Assert.Contains("Game_Over_character runner=" + RunnerSingleton.Instance.CurrentHeroSetup.Hero, events);
            Assert.Contains("Distance_run_detailed distance=" + CoveredDistanceComputer.Distance, events);
            // A run killed at once falls in the 0-100 coin range.
            Assert.Contains("Coins_run_range coinRange=0-100", events);
            Assert.Contains(KontagentBinding.events, e => e.StartsWith("startSession apiKey="));
        }

        [Fact]
        public void QuitSchedulesTheComeBackAndTournamentNotificationsWithTheTournamentsTimeLeftNow()
        {
            Home();
            // Together, timeLeft and a last-fetch time 600 s ago mean the quit must subtract the
            // elapsed time: 3600 - 600 = 3000 s left.
            LeaderboardManager.Instance.timeLeft = 3600;   // as a fetch ten minutes ago told
            PlayerPrefsStore.SetInt(PrefKeys.PREF_LAST_TOURNAMENT_TIME_DATE, DiagnosticsHelper.ConvertToTimestamp(DateTime.Now) - 600);
            EtceteraAndroid.scheduledNotifications.Clear();

            // Feeding the start's command loop a single quit line runs the quit path that
            // schedules the notifications.
            global::Start.Program.Run(new StringReader("quit\n"), TextWriter.Null);

            string[] scheduled = EtceteraAndroid.scheduledNotifications.Values.ToArray();
            Assert.Equal(5, scheduled.Count(n => n.StartsWith("Runner|Come back")));
            string end = scheduled.Single(n => n.StartsWith("Runner|The tournament is over!"));
            // The second-to-last word of the text is the delay: 3000 s plus 120 s gives 3120, and
            // the range allows 20 s for the time the test itself takes.
            Assert.InRange(int.Parse(end.Split(' ')[^2]), 3100, 3120);   // 3 000 s left, and the notification's 120 s
        }

        [Fact]
        public void TheRatingPromptShowsAtTheTwentiethLaunchADayAfterTheFirst()
        {
            EtceteraAndroid.calls.Clear();
            // With 18 launches counted and a first launch 25 hours ago, the first Home must show
            // no prompt, and the relaunch, now past a day, must show it.
            PlayerPrefs.SetInt("EtceteraReviewLaunches", 18);
            PlayerPrefs.SetInt("EtceteraReviewFirstLaunch", (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 25 * 3600);
            Home();
            Assert.DoesNotContain(EtceteraAndroid.calls, c => c.StartsWith("review prompt"));

            Relaunch();
            Home();
            Assert.Contains("review prompt Do you like the game?|", EtceteraAndroid.calls);
        }

        [Fact]
        public void WithProfilingAskedForTheProfilerSendsItsLinesToAListenerOnThisMachine()
        {
            // Port 0 lets the system pick a free loopback port, which reaches the game through
            // RUNNER_PROFILER_PORT.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                Setting("RUNNER_PROFILER_PORT", ((IPEndPoint)listener.LocalEndpoint).Port.ToString());
                Setting("RUNNER_DEV_TOOLS", "ProfilerStats");
                // BuildInfo.Current is built again once both settings are in place, after the
                // constructor's earlier build.
                BuildInfo.Current = BuildInfo.GetAppInfoFromVersionType(BuildInfo.VersionType.RELEASE);
                Home();

                // Pending right after Home shows that the profiler connected during the launch,
                // and its first line starts with the target frame rate.
                Assert.True(listener.Pending());
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    Assert.StartsWith("Target FPS : ", new StreamReader(client.GetStream()).ReadLine());
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void TestGuiTapsPlayTheMusicSetItsVolumeAndMuteIt()
        {
            Setting("RUNNER_DEV_TOOLS", "TestGUI");
            Home();
            // Screen points; GUI rectangles count y from the top of the 480-high screen.
            Host.Tap(new Vector2(85, 455));    // Play Music 1 (10, 10, 150 x 30): its place becomes a volume slider
            Host.Tap(new Vector2(200, 455));   // that slider (180, 10, 80 x 30), a quarter along
            Host.Tap(new Vector2(85, 295));    // Mute Music (10, 170, 150 x 30)

            // The slider spans x 180 to 260, so a tap at x 200 is 20 / 80 = 0.25 along it (checked
            // to two decimals). y 455 is 25 from the top, inside 10 to 40.
            Assert.Equal(0.25f, AudioManager.Instance.MusicVolume, 2);
            Assert.True(AudioManager.Instance.MusicMuted);
        }

        [Fact]
        public void RequestDonjonTestsRequestReachesTheBackOffice()
        {
            // The tool's setting names the request to make, here CREATE_PROFILE.
            Setting("RUNNER_DEV_TOOLS", "RequestDonjonTest request=CREATE_PROFILE");
            TextWriter stderr = Console.Error;
            StringWriter log = new StringWriter();
            // Console.Error is swapped for a StringWriter during the launch and restored in
            // finally, so the log the game writes there can be matched afterwards.
            Console.SetError(log);
            try
            {
                Home();
            }
            finally
            {
                Console.SetError(stderr);
            }
            // The match requires the local player to come back with a numeric server id from the
            // test's back office.
            Assert.Matches(@"Local Player: \[LocalPlayer\]\s+\[BrasaTiaPlayer: serverID=\d+\]", log.ToString());
        }

        [Fact]
        public void ADebugParameterFromItsSettingUnlocksTheHeroes()
        {
            // areHeroesUnlocked lets the knight be chosen without the level and coins it would
            // need, so the choice below succeeds.
            Setting("RUNNER_DEBUG_PARAMETERS", "areHeroesUnlocked=true");
            const string character = "MenuInterfaceManager/MShop/interfaceHeroes/menuShopHeroesCharacter/";
            Home();
            Send("MHome", "onShopButtonClicked");
            Host.RunSeconds(3);
            Send(character + "ButtonNext", "OnClick");
            Send(character + "ChooseButton/Button", "OnClick");   // the knight: level 5 and 10 000 coins, none here

            Assert.Equal(HeroType.KNIGHT, RunnerSingleton.Instance.CurrentHeroSetup.Hero);
        }

        [Fact]
        public void TheSecretTapsOnCreditsAndTheSettingsTitleToggleMaintenanceWhichServerRequestsThenAnswer()
        {
            const string settings = "MenuInterfaceManager/MHome/MSettings/";
            Home();
            Send("MHome", "onArrowButtonClicked");
            Send("MHome", "onSettingsButtonClicked");
            // taps turns a string into clicks: C taps the credits, and any other character taps
            // the settings title.
            Action<string> taps = sequence => { foreach (char c in sequence) Send(settings + (c == 'C' ? "ButtonCredits" : "ButtonSettingsTitle"), "OnClick"); };
            taps("CSCCSSCCCSSSS");   // one wrong tap at the end: back to the start of the sequence
            Assert.False(ServerRequest.IsModeMaintenanceEnabled);
            // With the correct thirteen taps, maintenance is switched on and a board confirms it.
            taps("CSCCSSCCCSSSC");
            Assert.Contains("WoodenBoard/Label  label \"Maintenance mode activated\"", ScreenDump.Dump());
            Send("MHome", "onLeaderboardButtonClicked");
            Host.RunSeconds(1);
            // While maintenance is on, the login request is answered with the maintenance error.
            Send("MLeaderboardRanking", "onFacebookLoginClicked");
            Host.RunSeconds(2);
            Assert.Contains("m_labelErrorMessage  label \"The server is under maintenance.\"", ScreenDump.Dump());
            Send("MLeaderboard", "onBackButtonPressed");
            Host.RunSeconds(1);
            // The settings panel is opened again, and the same sequence switches maintenance off.
            Send("MHome", "onSettingsButtonClicked");
            taps("CSCCSSCCCSSSC");
            Assert.Contains("WoodenBoard/Label  label \"Maintenance mode deactivated\"", ScreenDump.Dump());
            Assert.False(ServerRequest.IsModeMaintenanceEnabled);
        }
    }
}
