using System;
using System.IO;
using System.Text.RegularExpressions;
using brasatia.statistics.core;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Dungeon challenges: a challenge made on the dungeon screens runs with its objective's HUD counter.</summary>
    public class DungeonTests : Launch
    {
        /// <summary>Frames until the condition holds.</summary>
        static void Until(Func<bool> condition)
        {
            for (int i = 0; i < 3000 && !condition(); i++) Host.Frame();
            Assert.True(condition());
        }

        static bool Shown(string path) { return ScreenDump.Dump().Contains(path); }

        /// <summary>The number a HUD counter's digits draw on the screen (digit lines, ones first).</summary>
        static int Counter(string counter)
        {
            int value = 0;
            foreach (Match m in Regex.Matches(ScreenDump.Dump(), "MGame/InfosLeft/" + counter + "/Value/Digit (\\d+)  digit (\\d)"))
                value += int.Parse(m.Groups[1].Value) * int.Parse(m.Groups[2].Value);
            return value;
        }

        /// <summary>From home to the dungeon, its connexion screen and the social network's sign-in.</summary>
        static void SignInOnTheDungeonScreen()
        {
            Host.RunSeconds(5);
            Send("MHome", "onDonjonButtonClicked");
            Until(() => Shown("MDonjonLobby/ButtonCreateGame"));
            Send("MDonjonLobby", "onCreateGameButtonClicked");
            Send("MDonjonConnexion", "onFacebookLoginClicked");
            Until(() => Shown("CreateGameChoice/ButtonRandom"));
        }

        [Fact]
        public void AChallengeAgainstARandomPlayerRunsWithItsObjectiveCounterCountingUp()
        {
            // A first player signs in, so that the second finds a random opponent.
            Start();
            SignInOnTheDungeonScreen();
            Relaunch();
            Environment.SetEnvironmentVariable("UNITY_PREFS_PATH", PrefsPath + ".rival");
            Environment.SetEnvironmentVariable("RUNNER_SOCIAL_USER", "Rival");
            try
            {
                Start();
                SignInOnTheDungeonScreen();
                // The coin run only, so that the draw is known.
                DonjonManager.Instance.runArray = Array.FindAll(DonjonManager.Instance.runArray, r => r.missionType == DonjonRun.MissionType.COLLECT_COINS);
                Send("MDonjonCreateGame", "onRandomButtonClicked");
                Until(() => Shown("FoundPlayer/ButtonPlay"));
                Send("MDonjonCreateGameRandom", "onPlayButtonClicked");
                Until(() => Shown("SummaryInfo/ButtonPlay"));
                Send("MDonjonSummary", "onPlayButtonClicked");
                UntilRunning();

                Host.RunSeconds(2);
                string screen = ScreenDump.Dump();
                Assert.Contains("MGame/InfosLeft/m_coinCounter/Icon", screen);
                Assert.DoesNotContain("m_distanceCounter", screen);
                Assert.DoesNotContain("m_guardCounter", screen);
                int before = Counter("m_coinCounter");
                Assert.True(before > 0);
                Host.RunSeconds(2);
                Assert.True(Counter("m_coinCounter") > before);
                Assert.Equal(MGame.runContext.CoinsCollected, Counter("m_coinCounter"));

                // The run's end sends the score and brings the lobby back, the challenge listed with it.
                Until(() => Shown("MDonjonLobby/m_tableLobbyList/Friend 01/m_labelName  label \"Player\""));
                Assert.Equal(MGame.runContext.CoinsCollected, MenuInterfaceManager.Instance.menuInterfaceDonjon.donjonLobby.Challenges[0].getLocalScore());
            }
            finally
            {
                Environment.SetEnvironmentVariable("RUNNER_SOCIAL_USER", null);
                File.Delete(PrefsPath + ".rival");
            }
        }

        [Fact]
        public void TheObjectiveCountsOnlyItsEventAndScoresWhatTheCounterShows()
        {
            Start();
            Host.RunSeconds(5);
            DonjonRun coins = Array.Find(DonjonManager.Instance.runArray, r => r.missionType == DonjonRun.MissionType.COLLECT_COINS);
            DonjonChallenge.RunInfo run = new DonjonChallenge.RunInfo { runID = Array.IndexOf(DonjonManager.Instance.runArray, coins), missionType = coins.missionType };
            DonjonChallenge challenge = new DonjonChallenge("c1", new BrasaTiaPlayer(), run, true);
            ApplicationManager.Instance.playDonjonChallenge(challenge);
            UntilRunning();
            StatisticsEventHookBehaviour.Instance.dispatchEvent(StatisticsEventType.KILL_ENEMY, 3);
            StatisticsEventHookBehaviour.Instance.dispatchEvent(StatisticsEventType.SHIELD_COLLECTED, 2);

            Until(() => RunnerStateManager.CurrentState == RunnerStates.RunFinished);
            int shown = Counter("m_coinCounter");
            Until(() => challenge.ownerScore > 0);
            Assert.Equal(shown, challenge.ownerScore);
            Assert.Equal(MGame.runContext.CoinsCollected, challenge.ownerScore);
        }
    }
}
