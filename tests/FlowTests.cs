/*
 * Launches the whole game through the start and checks its screens, application states and saved
 * settings. Buttons are pressed with Send, time moves with Host.Frame or Host.RunSeconds, and what
 * is on screen is read as ScreenDump lines filtered by path prefix. The current application state,
 * in-game state and game-over step are read from non-public fields through reflection. Relaunch in
 * the middle of a test shows what the prefs file and the back office keep from one launch to the
 * next.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// The application's screens as the start builds them: ApplicationManager moves between states,
    /// MenuInterfaceManager shows the screens; buttons are clicked as their UIButtonMessage sends.
    /// </summary>
    public class FlowTests : Launch
    {
        /// <summary>A private field the test reads (the game keeps its current states to itself).</summary>
        static object Private(object target, string field)
        {
            // Looks on the runtime type with Instance and NonPublic, so it finds fields of that
            // class itself; a private field declared on a base class is not returned.
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>
        /// Read before and after a step, so a test can check exactly what the step credited.
        /// </summary>
        static int Coins() { return GameManager.localPlayer.wallet.TotalCoins; }

        /// <summary>
        /// Gives the id of ApplicationManager's current state as text, compared by the tests with
        /// "MENU", "GAME" or "GAME_OVER".
        /// </summary>
        static string StateId() { return ((ApplicationState)Private(ApplicationManager.Instance, "m_state")).getId().ToString(); }

        /// <summary>InGameManager is internal to the game: found by its class name.</summary>
        static string InGameState()
        {
            // The type is resolved by name in the assembly that holds AppInit, and the true
            // argument makes GetType throw if the name is not there; FindObjectOfType returns a
            // live instance in the scene.
            Object manager = Object.FindObjectOfType(typeof(AppInit).Assembly.GetType("InGameManager", true));
            // The class name of the current in-game state object, for example "IntroState" behind
            // home or "StandardRunState" during a run.
            return Private(manager, "_inGameState").GetType().Name;
        }

        static string[] Shown(string pathPrefix)
        {
            // Keeps the dump lines whose path starts with the prefix, compared ordinally so case
            // matters; an empty array means nothing under that path is shown. A trailing slash in
            // the prefix leaves out the node itself and keeps only its children.
            return ScreenDump.Dump().Split('\n').Where(l => l.StartsWith(pathPrefix, StringComparison.Ordinal)).ToArray();
        }

        /// <summary>From home: Play, then frames until the runner is past the walk-in (GO) and running.</summary>
        static void PlayUntilRunning()
        {
            Send("MHome", "onPressToPlayClicked");
            UntilRunning();
        }

        void StartToHome()
        {
            Start();
            // Five seconds cover the loading tips and the switch to home, as the first test
            // checks.
            Host.RunSeconds(5);
        }

        [Fact]
        public void LaunchShowsTheTipsThenHomeWithTheCastleIntroBehind()
        {
            Start();
            // At 0.2 seconds the loading screen still shows its tip label.
            Host.RunSeconds(0.2f);
            Assert.Contains(Shown("UI Root (Loading)/LoadingMessages"), l => l.Contains("label \"Loading tip"));

            Host.RunSeconds(5);
            // Five seconds later the loading root is gone and home is shown without the in-game
            // interface, while the application is in MENU and the in-game side runs its intro
            // state behind the menu.
            Assert.Empty(Shown("UI Root (Loading)"));
            Assert.NotEmpty(Shown("MenuInterfaceManager/MHome/"));
            Assert.Empty(Shown("MenuInterfaceManager/MGame/"));
            Assert.Equal("MENU", StateId());
            Assert.Equal("IntroState", InGameState());
        }

        [Fact]
        public void VolumesMovedInTheSettingsAreSavedAndReadBackAtTheNextLaunch()
        {
            StartToHome();
            Send("MHome", "onArrowButtonClicked");
            // Half a second lets the opened panel settle before the settings button is sent.
            Host.RunSeconds(0.5f);
            Send("MHome", "onSettingsButtonClicked");
            // The sliders are set directly, as a drag would leave them, and the second arrow click
            // closes the panel again.
            Host.Find("MenuInterfaceManager/MHome/MSettings/SliderMusic").GetComponent<UISlider>().sliderValue = 0.3f;
            Host.Find("MenuInterfaceManager/MHome/MSettings/SliderSound").GetComponent<UISlider>().sliderValue = 0.6f;
            Send("MHome", "onArrowButtonClicked");

            // Relaunch saves the prefs and starts a new process on the same file, so the values
            // below can only come from that file.
            Relaunch();
            StartToHome();
            // Dump lines are the path, two spaces, then the slider value with two decimals, so 0.3
            // shows as "0.30".
            Assert.Contains("MenuInterfaceManager/MHome/MSettings/SliderMusic  slider 0.30", Shown("MenuInterfaceManager/MHome/MSettings/SliderMusic"));
            Assert.Contains("MenuInterfaceManager/MHome/MSettings/SliderSound  slider 0.60", Shown("MenuInterfaceManager/MHome/MSettings/SliderSound"));
        }

        [Fact]
        public void TheNotificationSwitchFlipsTheSavedSetting()
        {
            StartToHome();
            Send("MenuInterfaceManager/MHome/MSettings/NotificationSwitch", "OnClick");
            // The opposite default on each read means a missing key fails both asserts: only a
            // stored false passes the first and only a stored true passes the second.
            Assert.False(PlayerPrefsStore.GetBool("PREF_NOTIFICATIONS_ENABLED", true));
            Send("MenuInterfaceManager/MHome/MSettings/NotificationSwitch", "OnClick");
            Assert.True(PlayerPrefsStore.GetBool("PREF_NOTIFICATIONS_ENABLED", false));
        }

        [Fact]
        public void BackKeyOnHomeAsksToQuitNoStaysYesQuits()
        {
            StartToHome();
            Host.Key(KeyCode.Escape);
            // The key press is handled on the next frame, which opens the yes/no popup as a clone
            // under MenuInterfaceManager.
            Host.Frame();
            Assert.NotEmpty(Shown("MenuInterfaceManager/PopupYesNo(Clone)"));
            Send("MenuInterfaceManager/PopupYesNo(Clone)/ButtonNo", "OnClick");
            Host.Frame();
            Assert.Empty(Shown("MenuInterfaceManager/PopupYesNo(Clone)"));
            // No closes the popup and requests no quit.
            Assert.False(Host.QuitRequested);

            Host.Key(KeyCode.Escape);
            Host.Frame();
            Send("MenuInterfaceManager/PopupYesNo(Clone)/ButtonYes", "OnClick");
            // The quit is checked only after a second of game time following Yes.
            Host.RunSeconds(1);
            Assert.True(Host.QuitRequested);
        }

        /// <summary>Home → leaderboard → the social sign-in and the server account → back home.</summary>
        void SignInFromTheLeaderboard()
        {
            Send("MHome", "onLeaderboardButtonClicked");
            // Two seconds for the leaderboard to open, then one second for the sign-in and the
            // account exchange with the test's back office.
            Host.RunSeconds(2);
            Send("MLeaderboardRanking", "onFacebookLoginClicked");
            Host.RunSeconds(1);
        }

        /// <summary>A run from home that ends at the distance given, its game-over steps clicked through; what they showed.</summary>
        System.Collections.Generic.List<string> GameOverAfter(int distance)
        {
            var seen = new System.Collections.Generic.List<string>();
            // Starts from the leaderboard, where SignInFromTheLeaderboard leaves the player, so
            // Back returns home before Play.
            Send("MLeaderboard", "onBackButtonPressed");
            Host.RunSeconds(2);
            Send("MHome", "onPressToPlayClicked");
            Host.RunSeconds(2);
            // Ends the run directly with the given distance as the RunResult's last argument, for
            // a score with no real run played.
            ApplicationManager.Instance.onGameFinished(new RunResult(false, 0, 0, distance));
            Host.RunSeconds(8);
            // Clicks through at most eight steps and stops as soon as the state leaves GAME_OVER.
            for (int i = 0; i < 8 && StateId() == "GAME_OVER"; i++)
            {
                // The space after "/ButtonNext" matches the button's own line and not its
                // children; First throws if no step shows a Next button.
                string next = Shown("MenuInterfaceManager/MGameOver/").First(l => l.Contains("/ButtonNext "));
                seen.AddRange(Shown("MenuInterfaceManager/MGameOver/"));
                // Cuts the line just after "/ButtonNext" (11 characters) to keep only its path,
                // for example ".../MGameOverScore/ButtonNext  ..." becomes
                // ".../MGameOverScore/ButtonNext".
                Send(next.Substring(0, next.IndexOf("/ButtonNext") + 11), "OnClick");
                Host.RunSeconds(3);
            }
            return seen;
        }

        /// <summary>
        /// Signed in from the leaderboard, the player ends a one-second tournament first with a run's score; at the
        /// next launch home shows the back office's prize in the reward popup, validate credits it, and the leaderboard shows the
        /// tournament's end.
        /// </summary>
        [Fact]
        public void ATournamentPrizeShowsOnHomeInThePendingRewardPopupAndValidateCreditsIt()
        {
            // The tournament setting is in the environment only while the new server starts; the
            // returned server is stopped in the finally below.
            BackOfficeServer server = RestartServer("RUNNER_TOURNAMENT_SECONDS", "1");
            try
            {
                StartToHome();
                SignInFromTheLeaderboard();
                // Once signed in, the first row of the friend table shows the name "Player".
                Assert.Contains(Shown("MenuInterfaceManager/MLeaderboard/interfaceRanking/m_friendTable/Friend 01/m_labelName"), l => l.Contains("\"Player\""));
                GameOverAfter(340);
                // Real time, not game time: waits a little over the one-second tournament so it
                // has ended at the back office before the relaunch.
                System.Threading.Thread.Sleep(1100);

                Relaunch();
                StartToHome();
                Assert.Contains(Shown("MenuInterfaceManager/PopupReward(Clone)/m_labelCoinAmount"), l => l.Contains("1000"));
                int before = Coins();
                Send("MenuInterfaceManager/PopupReward(Clone)/ButtonValidate", "OnClick");
                Host.Frame();
                // Validate credits exactly the 1000 shown and closes the popup.
                Assert.Equal(before + 1000, Coins());
                Assert.Empty(Shown("MenuInterfaceManager/PopupReward(Clone)"));
                // The leaderboard then shows the tournament's end with the rank.
                Send("MHome", "onLeaderboardButtonClicked");
                Host.RunSeconds(2);
                // The tournament-end step lives under MGameOver and shows rank #1 for the only
                // player who scored.
                Assert.Contains(Shown("MenuInterfaceManager/MGameOver/MGameOverTournamentEnd/m_labelCongratulation"), l => l.Contains("#1"));
            }
            finally
            {
                server.Stop();
            }
        }

        /// <summary>Two accounts on one back office (two devices): the second passes the first's score at its game over.</summary>
        [Fact]
        public void GameOverShowsTheFriendTheRunOutstripped()
        {
            // The first account, Bea, gets its own prefs file, so the later launch as Ann starts
            // with none of Bea's saved session.
            Environment.SetEnvironmentVariable("RUNNER_SOCIAL_USER", "Bea");
            Environment.SetEnvironmentVariable("UNITY_PREFS_PATH", PrefsPath + ".bea");
            try
            {
                StartToHome();
                SignInFromTheLeaderboard();
                GameOverAfter(200);
                Relaunch();
                // Ann goes back to the test's own prefs file after Bea's 200 has reached the
                // shared back office.
                Environment.SetEnvironmentVariable("RUNNER_SOCIAL_USER", "Ann");
                Environment.SetEnvironmentVariable("UNITY_PREFS_PATH", PrefsPath);
                StartToHome();
                SignInFromTheLeaderboard();
                // 150 does not pass Bea's 200, so no outstrip step appears.
                Assert.DoesNotContain(GameOverAfter(150), l => l.Contains("MGameOverOutstripFriend/"));
                System.Collections.Generic.List<string> shown = GameOverAfter(300);
                // 300 passes Bea: her name is shown below and the new score of 300 above.
                Assert.Contains(shown, l => l.Contains("MGameOverOutstripFriend/m_labelNameDown  label \"Bea\""));
                Assert.Contains(shown, l => l.Contains("MGameOverOutstripFriend/m_labelScoreUp  label \"300\""));
            }
            finally
            {
                // Clears the user for later tests and removes Bea's prefs file, which Dispose does
                // not delete.
                Environment.SetEnvironmentVariable("RUNNER_SOCIAL_USER", null);
                System.IO.File.Delete(PrefsPath + ".bea");
            }
        }

        [Fact]
        public void TheQuestScreenListsThreeQuests()
        {
            StartToHome();
            Send("MenuInterfaceManager/MHome/ButtonQuests", "OnClick");
            // After 1.5 seconds home is hidden and the quest screen has replaced it.
            Host.RunSeconds(1.5f);
            Assert.Empty(Shown("MenuInterfaceManager/MHome/"));
            foreach (string line in new[] { "m_quest1", "m_quest2", "m_quest3" })
                Assert.Contains(Shown("MenuInterfaceManager/MQuest/" + line + "/m_descriptionLabel"), l => !l.EndsWith("label \"\""));
            // No new-quest panel is shown on a fresh install.
            Assert.Empty(Shown("MenuInterfaceManager/MQuest/m_newQuest/"));
        }

        [Fact]
        public void PauseMutesResumesAndGoesHome()
        {
            StartToHome();
            PlayUntilRunning();
            Assert.Equal("GAME", StateId());
            Send("MenuInterfaceManager/MGame/ButtonPause", "OnClick");
            // Pause stops game time completely, and the pause screen lists three quests by their
            // description labels.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(3, Shown("MenuInterfaceManager/MPause/m_quest").Count(l => l.Contains("/m_descriptionLabel ")));

            Send("MenuInterfaceManager/MPause/ButtonMusic", "OnClick");
            Send("MenuInterfaceManager/MPause/ButtonSound", "OnClick");
            // One click on each button mutes both and saves it; the music button switches to its
            // disabled sprite.
            Assert.Contains("MenuInterfaceManager/MPause/ButtonMusic  sprite common_btn_disabled_border", Shown("MenuInterfaceManager/MPause/ButtonMusic"));
            Assert.True(PlayerPrefsStore.GetBool("PREF_MUSIC_MUTED", false) && PlayerPrefsStore.GetBool("PREF_SOUND_MUTED", false));

            Send("MenuInterfaceManager/MPause/ButtonResume", "OnClick");
            // Resume restores normal time and hides the pause screen.
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Shown("MenuInterfaceManager/MPause/"));

            Send("MenuInterfaceManager/MGame/ButtonPause", "OnClick");
            Send("MenuInterfaceManager/MPause/ButtonHome", "OnClick");
            // Home from pause leaves the run, and two seconds later the application is back in
            // MENU.
            Host.RunSeconds(2);
            Assert.Equal("MENU", StateId());
            Assert.NotEmpty(Shown("MenuInterfaceManager/MHome/"));
        }

        [Fact]
        public void PauseRetryRestartsTheRunAndQuestsLeaveForTheQuestScreen()
        {
            StartToHome();
            PlayUntilRunning();
            Send("MenuInterfaceManager/MGame/ButtonPause", "OnClick");
            Send("MenuInterfaceManager/MPause/ButtonRetry", "OnClick");
            // Retry unpauses and starts a new run straight away, staying in GAME with a standard
            // run state.
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Shown("MenuInterfaceManager/MPause/"));
            Assert.Equal("GAME", StateId());
            Assert.Equal("StandardRunState", InGameState());

            // The restarted run walks in again, so the test waits for Play before it pauses once
            // more.
            UntilRunning();
            Send("MenuInterfaceManager/MGame/ButtonPause", "OnClick");
            Send("MenuInterfaceManager/MPause/ButtonQuests", "OnClick");
            // Quests from pause leaves the run for MENU, where the quest screen lists three
            // quests.
            Host.RunSeconds(2);
            Assert.Equal("MENU", StateId());
            Assert.Equal(3, Shown("MenuInterfaceManager/MQuest/m_quest").Count(l => l.Contains("/m_descriptionLabel ")));
        }

        /// <summary>
        /// Static because the Heard handler is static; it keeps the last change heard.
        /// </summary>
        static ApplicationStateChange s_heard;
        sealed class ApplicationStateChange { public string Old, New, Current, InGame; }

        static void Heard(ApplicationState oldState, ApplicationState newState)
        {
            // Current and InGame are read while the listener runs, so they show which states had
            // already entered when listeners were told.
            s_heard = new ApplicationStateChange { Old = oldState.getId().ToString(), New = newState.getId().ToString(), Current = StateId(), InGame = InGameState() };
        }

        [Fact]
        public void ListenersHearAChangeOnceTheNewStateHasEntered()
        {
            StartToHome();
            ApplicationManager.Instance.onStateChanged += Heard;
            // Cleared so only this click's notification counts; if none arrives, reading
            // s_heard.Old throws.
            s_heard = null;
            Send("MHome", "onPressToPlayClicked");
            Assert.Equal("MENU", s_heard.Old);
            Assert.Equal("GAME", s_heard.New);
            Assert.Equal("GAME", s_heard.Current);
            Assert.Equal("StandardRunState", s_heard.InGame);
        }

        [Fact]
        public void ReturningFromTheBackgroundPausesTheRunBehindACountdown()
        {
            StartToHome();
            PlayUntilRunning();
            // Backgrounding the app for 30 seconds of host time must leave the runner where it
            // was.
            Host.SetPaused(true);
            float x = GameManager.Runner.position.x;
            Host.RunSeconds(30);
            Assert.Equal(x, GameManager.Runner.position.x);
            Host.SetPaused(false);
            // Coming back leaves the runner state machine in Play, but 0.3 seconds later game time
            // is held at zero behind a countdown showing 3.
            Assert.Same(RunnerStates.Play, RunnerStateManager.CurrentState);
            Host.RunSeconds(0.3f);
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains(Shown("MenuInterfaceManager/MCountDown/"), l => l.Contains("sprite game_start_3"));
            // Three seconds later the countdown shows GO and game time runs again.
            Host.RunSeconds(3f);
            Assert.Contains(Shown("MenuInterfaceManager/MCountDown/"), l => l.Contains("sprite game_start_go"));
            Assert.NotEqual(0f, Time.timeScale);
        }

        [Fact]
        public void GameOverGoesThroughItsStepsInOrderDownToTheLeaderboard()
        {
            // Every step is optional; the loop below only requires that the shown steps follow
            // this order.
            string[] order = { "MGameOverDeathTutorial", "MGameOverQuestOver", "MGameOverScore", "MGameOverNewLevel", "MGameOverItemUnlocked", "MGameOverOutstripFriend" };
            StartToHome();
            Send("MHome", "onPressToPlayClicked");
            Host.RunSeconds(2);
            int before = Coins();
            // Second argument 120 is the coins of the run, credited by the time GAME_OVER is
            // reached.
            ApplicationManager.Instance.onGameFinished(new RunResult(false, 120, 2, 340));
            Host.RunSeconds(3);
            Assert.Equal("GAME_OVER", StateId());
            Assert.Equal(before + 120, Coins());

            var seen = new System.Collections.Generic.List<string>();
            while (StateId() == "GAME_OVER" && seen.Count < order.Length)
            {
                // Picks the earliest step in the order that is not yet seen and is active; First
                // throws if none is.
                string step = order.First(s => !seen.Contains(s) && Host.Find("MenuInterfaceManager/MGameOver/" + s).activeInHierarchy);
                seen.Add(step);
                string next = "MenuInterfaceManager/MGameOver/" + step + "/ButtonNext";
                if (step == "MGameOverScore")
                {
                    // Next tapped during the count-up does nothing: the button shows once the run is committed.
                    Send(next, "OnClick");
                    // A click during the score count-up leaves the game over in its SCORE step.
                    Assert.Equal(MGameOver.GameOverState.SCORE, Private(MenuInterfaceManager.Instance.menuInterfaceGameOver, "gameOverState"));
                }
                // As a player does: Next once it shows.
                for (int i = 0; i < 900 && !Host.Find(next).activeInHierarchy; i++) Host.Frame();
                Send(next, "OnClick");
                Host.RunSeconds(3);
            }
            // OrderBy keeps equal keys in place, so the list equals its sorted self only if the
            // steps came in list order.
            Assert.Equal(seen.OrderBy(s => Array.IndexOf(order, s)), seen);
            Assert.Contains("MGameOverScore", seen);
            // The 340 passed as the distance becomes the player's score, and the game over ends at
            // MENU with the leaderboard open.
            Assert.Equal(340, GameManager.localPlayer.playerStat.Score);
            Assert.Equal("MENU", StateId());
            Assert.Empty(Shown("MenuInterfaceManager/MGameOver/"));
            Assert.True(Host.Find("MenuInterfaceManager/MLeaderboard").activeInHierarchy);
        }
    }
}
