using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using brasatia.statistics.core;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Dungeon challenges between accounts on one back office: the lobby, creation against a random player, a friend or
    /// a listed player, the run with its objective, the progress and reward screens, nudge, delete and rematch.
    /// </summary>
    public class DungeonTests : Launch
    {
        const string Lobby = "MDonjonLobby/m_tableLobbyList/Friend 0";
        const string Progress = "MenuInterfaceManager/MDonjon/MDonjonProgression/MDonjonProgress/";
        const string Reward = "MenuInterfaceManager/MDonjon/MDonjonProgression/MDonjonReward/";
        const string Lists = "MenuInterfaceManager/MDonjon/MDonjonCreateGame/MDonjonCreateGameFacebook/";
        const string Players = Lists + "m_facebookPlayers/FriendGameList/m_tableFriendsList/Friend 0";

        /// <summary>Frames until the condition holds.</summary>
        static void Until(Func<bool> condition)
        {
            for (int i = 0; i < 3000 && !condition(); i++) Host.Frame();
            Assert.True(condition());
        }

        static bool Shown(string path) { return ScreenDump.Dump().Contains(path); }

        /// <summary>A button's click; a path not from the root is under the dungeon screen.</summary>
        static void Click(string path)
        {
            Until(() => MenuInterfaceManager.Instance.areInteractionEnabled());
            Send(path.StartsWith("Menu") ? path : "MenuInterfaceManager/MDonjon/" + path, "OnClick");
        }

        /// <summary>The number a HUD counter's digits draw on the screen (digit lines, ones first).</summary>
        static int Counter(string counter)
        {
            int value = 0;
            foreach (Match m in Regex.Matches(ScreenDump.Dump(), "MGame/InfosLeft/" + counter + "/Value/Digit (\\d+)  digit (\\d)"))
                value += int.Parse(m.Groups[1].Value) * int.Parse(m.Groups[2].Value);
            return value;
        }

        /// <summary>
        /// Quits, launches as the social network's user on the user's own prefs file and opens the dungeon screen. Runs are
        /// the coin run only, so that every launch draws the same run.
        /// </summary>
        void Open(string user)
        {
            Relaunch();
            Environment.SetEnvironmentVariable("UNITY_PREFS_PATH", PrefsPath + "." + user);
            Environment.SetEnvironmentVariable("RUNNER_SOCIAL_USER", user);
            Start();
            Host.RunSeconds(5);
            DonjonManager.Instance.runArray = Array.FindAll(DonjonManager.Instance.runArray, r => r.missionType == DonjonRun.MissionType.COLLECT_COINS);
            Send("MHome", "onDonjonButtonClicked");
            Until(() => Shown("MDonjonLobby/ButtonCreateGame"));
        }

        /// <summary>
        /// Each user in turn launches and signs in: not signed in, creating a challenge leads to the connexion screen. The
        /// last one stays, on the creation screen.
        /// </summary>
        void SignIn(params string[] users)
        {
            foreach (string user in users)
            {
                Open(user);
                Click("MDonjonLobby/ButtonCreateGame");
                Assert.True(Shown("MDonjonConnexion/ButtonFacebookLogin"));
                Click("MDonjonConnexion/ButtonFacebookLogin");
                Until(() => Shown("CreateGameChoice/ButtonRandom"));
            }
        }

        /// <summary>From the creation screen, a challenge against the player on the row of the back office's players list.</summary>
        static void ChallengeAListedPlayer(string row)
        {
            Click("MDonjonCreateGame/CreateGameChoice/ButtonFacebook");
            Click(Lists + "m_checkBoxPlayers");
            Until(() => Shown(Players + row + "/ButtonPlay"));
            Click(Players + row + "/ButtonPlay");
        }

        /// <summary>From the creation screen, a challenge against the random player the back office finds, up to its summary.</summary>
        static void ChallengeARandomPlayer()
        {
            Click("MDonjonCreateGame/CreateGameChoice/ButtonRandom");
            Until(() => Shown("FoundPlayer/ButtonPlay"));
            Click("MDonjonCreateGame/MDonjonCreateGameRandom/FoundPlayer/ButtonPlay");
            Until(() => Shown("SummaryInfo/ButtonPlay"));
        }

        /// <summary>Plays the summary's challenge to the run's end, where the progress screen shows.</summary>
        static void Play()
        {
            Click("MDonjonSummary/SummaryInfo/ButtonPlay");
            UntilRunning();
            Until(() => Shown(Progress + "ButtonNext"));
        }

        /// <summary>From home, a challenge the back office does not know, on the run of the given objective (by default the coin run) given the mission, until it runs.</summary>
        DonjonChallenge PlayTheRun(DonjonRun.MissionType mission, DonjonRun.MissionType of = DonjonRun.MissionType.COLLECT_COINS)
        {
            Start();
            Host.RunSeconds(5);
            DonjonRun run = Array.Find(DonjonManager.Instance.runArray, r => r.missionType == of);
            run.missionType = mission;
            DonjonChallenge.RunInfo info = new DonjonChallenge.RunInfo { runID = Array.IndexOf(DonjonManager.Instance.runArray, run), missionType = mission };
            DonjonChallenge challenge = new DonjonChallenge("c1", new BrasaTiaPlayer(), info, true);
            ApplicationManager.Instance.playDonjonChallenge(challenge);
            UntilRunning();
            return challenge;
        }

        public override void Dispose()
        {
            base.Dispose();
            Environment.SetEnvironmentVariable("RUNNER_SOCIAL_USER", null);
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(PrefsPath), Path.GetFileName(PrefsPath) + ".*")) File.Delete(file);
        }

        [Fact]
        public void AChallengeAgainstARandomPlayerRunsWithItsObjectiveCounterCountingUp()
        {
            // A first player signs in, so that the second finds a random opponent.
            SignIn("Ann", "Rival");
            ChallengeARandomPlayer();
            Click("MDonjonSummary/SummaryInfo/ButtonPlay");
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

            // The run's end sends the score: the progress screen shows it, pending until Ann plays; its next button sends
            // her the challenge and brings the lobby back, where the challenge waits for her.
            Until(() => Shown(Progress + "m_labelTitle  label \"Challenge pending\""));
            Assert.True(Shown(Progress + "Me/mScore  label \"" + MGame.runContext.CoinsCollected + "\""));
            Click(Progress + "ButtonNext");
            Assert.Contains(FacebookAndroid.calls, c => c.StartsWith("showDialog apprequests") && c.Contains("data=" + FacebookShare.RequestDonjonSendChallenge));
            Until(() => Shown(Lobby + "1/ButtonWaiting"));
            Assert.True(Shown(Lobby + "1/m_labelName  label \"Ann\""));
            Assert.Equal(MGame.runContext.CoinsCollected, MenuInterfaceManager.Instance.menuInterfaceDonjon.donjonLobby.Challenges[0].getLocalScore());
        }

        /// <summary>The back office keeps what it was sent in its file: restarted on it, the next launch's lobby lists the challenge and its score.</summary>
        [Fact]
        public void AnAccountItsScoreAndAChallengeAreStillThereAfterTheBackOfficeRestartsOnItsFile()
        {
            SignIn("Ann", "Rival");
            ChallengeARandomPlayer();
            Play();
            int score = MGame.runContext.CoinsCollected;
            Click(Progress + "ButtonNext");
            Until(() => Shown(Lobby + "1/ButtonWaiting"));

            BackOfficeServer server = RestartServer();
            try
            {
                Open("Rival");
                Until(() => Shown(Lobby + "1/m_labelName  label \"Ann\""));
                Assert.Equal(score, MenuInterfaceManager.Instance.menuInterfaceDonjon.donjonLobby.Challenges[0].getLocalScore());
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void FriendsAndListedPlayersAreChallengedFromTheirListsAndAnOpenChallengeIsRefused()
        {
            SignIn("Bea", "Cid", "Ann");
            // Friends on the social network, by first name.
            Click("MDonjonCreateGame/CreateGameChoice/ButtonFacebook");
            Click(Lists + "m_checkBoxFriends");
            Until(() => Shown(Lists + "m_facebookFriends/FriendGameList/m_tableFriendsList/Friend 02/m_labelName  label \"Cid\""));
            Click(Lists + "m_facebookFriends/FriendGameList/m_tableFriendsList/Friend 01/ButtonPlay");
            Until(() => Shown("SummaryInfo/ButtonPlay"));
            Assert.True(Shown("SummaryInfo/labelFriendName  label \"Bea\""));

            // The back office's players: Bea's challenge is still open, so a second one is refused.
            Open("Ann");
            Until(() => Shown(Lobby + "1/m_labelName  label \"Bea\""));
            Click("MDonjonLobby/ButtonCreateGame");
            ChallengeAListedPlayer("1");
            Until(() => Shown("SummaryErrorLoading/m_labelErrorLoading  label \"This challenge already exists.\""));
            Click("MDonjonSummary/ButtonBack");
            Until(() => Shown(Lobby + "1/m_labelName  label \"Bea\""));
            Click("MDonjonLobby/ButtonCreateGame");
            ChallengeAListedPlayer("2");
            Until(() => Shown("SummaryInfo/ButtonPlay"));
            Assert.True(Shown("SummaryInfo/labelFriendName  label \"Cid\""));
            Assert.False(Shown("This challenge already exists."));
        }

        [Fact]
        public void TheGuestSeesWhoWonAndTakesHerRewardTheOwnerTakesHersOnceFromHerRow()
        {
            SignIn("Bea", "Ann");
            ChallengeARandomPlayer();
            Play();
            int ann = MGame.runContext.CoinsCollected;
            Click(Progress + "ButtonNext");

            // Bea answers: both scores make the goal; the reward is hers, then the next challenge against Ann.
            Open("Bea");
            Until(() => Shown(Lobby + "1/ButtonAnswer"));
            Click(Lobby + "1/ButtonAnswer");
            Play();
            int bea = MGame.runContext.CoinsCollected;
            string screen = ScreenDump.Dump();
            Assert.Contains(Progress + "m_labelTitle  label \"Challenge won\"", screen);
            Assert.Contains(Progress + "Me/mScore  label \"" + bea + "\"", screen);
            Assert.Contains(Progress + "Opponent/mScore  label \"" + ann + "\"", screen);
            Assert.Contains(Progress + "mTotalAmountLabel  label \"" + (ann + bea) + "\"", screen);
            int coins = GameManager.localPlayer.wallet.TotalCoins;
            Click(Progress + "ButtonNext");
            Until(() => Shown(Reward + "mTitleLabel  label \"Congratulations!\""));
            Assert.True(Shown(Reward + "mRewardAmount  label \"500\""));
            Assert.Equal(coins + 500, GameManager.localPlayer.wallet.TotalCoins);
            Click(Reward + "ButtonNext");
            Until(() => Shown("SummaryInfo/ButtonPlay"));
            Play();
            Click(Progress + "ButtonNext");

            // Ann's row leads to the finished challenge's result and its reward, then to Bea's new challenge; once.
            Open("Ann");
            Until(() => Shown(Lobby + "1/ButtonAnswer"));
            Click(Lobby + "1/ButtonAnswer");
            Until(() => Shown(Progress + "m_labelTitle  label \"Challenge won\""));
            Assert.True(Shown(Progress + "Me/mScore  label \"" + ann + "\""));
            coins = GameManager.localPlayer.wallet.TotalCoins;
            Click(Progress + "ButtonNext");
            Until(() => Shown(Reward + "mRewardAmount  label \"500\""));
            Assert.Equal(coins + 500, GameManager.localPlayer.wallet.TotalCoins);
            Click(Reward + "ButtonNext");
            Until(() => Shown("SummaryInfo/ButtonPlay"));
            Open("Ann");
            Until(() => Shown(Lobby + "1/ButtonAnswer"));
            Click(Lobby + "1/ButtonAnswer");
            Until(() => Shown("SummaryInfo/ButtonPlay"));
            Assert.False(Shown(Progress));
            Assert.Equal(coins + 500, GameManager.localPlayer.wallet.TotalCoins);
        }

        [Fact]
        public void ANudgeRestartsTheWaitAfterWhichTheOwnerMayNudge()
        {
            // A back office where an hour of a challenge's wait lasts a second.
            BackOfficeServer server = RestartServer("RUNNER_CHALLENGE_HOUR_SECONDS", "1");
            try
            {
                SignIn("Bea", "Ann");
                ChallengeARandomPlayer();
                Play();
                Click(Progress + "ButtonNext");
                Until(() => Shown(Lobby + "1/ButtonWaiting"));
                Thread.Sleep(1100);
                Open("Ann");
                Until(() => Shown(Lobby + "1/ButtonResend"));
                Click(Lobby + "1/ButtonResend");
                Until(() => Shown(Lobby + "1/ButtonWaiting"));
                Assert.Contains(FacebookAndroid.calls, c => c.StartsWith("showDialog apprequests") && c.Contains("data=" + FacebookShare.RequestDonjonNudge));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void ADeletedChallengeShowsDeletedToTheOtherUntilConfirmedAndTheLobbyStaysWhole()
        {
            SignIn("Bea", "Cid", "Ann");
            ChallengeAListedPlayer("1");
            Until(() => Shown("SummaryInfo/labelFriendName  label \"Bea\""));
            Open("Ann");
            Until(() => Shown(Lobby + "1/m_labelName"));
            Click("MDonjonLobby/ButtonCreateGame");
            ChallengeARandomPlayer();

            // Ann deletes Bea's challenge (the row's delete button message): the lobby shows Cid's alone.
            Open("Ann");
            Until(() => Shown(Lobby + "2/m_labelName"));
            string bea = Regex.Match(ScreenDump.Dump(), "Friend (\\d\\d)/m_labelName  label \"Bea\"").Groups[1].Value;
            Send("MenuInterfaceManager/MDonjon/MDonjonLobby/m_tableLobbyList/Friend " + bea, "onButtonDeleteClicked");
            Until(() => Shown(Lobby + "1/m_labelName  label \"Cid\""));
            Assert.False(Shown("label \"Bea\""));
            Assert.False(Shown(Lobby + "2/"));

            // Bea sees it deleted; once she confirms, it is gone for both.
            Open("Bea");
            Until(() => Shown(Lobby + "1/ButtonConfirmDelete"));
            Assert.True(Shown(Lobby + "1/m_labelDeleted  label \"Deleted\""));
            Click(Lobby + "1/ButtonConfirmDelete");
            Open("Bea");
            Host.RunSeconds(1);
            Assert.False(Shown(Lobby));
        }

        [Fact]
        public void TheObjectiveCountsOnlyItsEventAndScoresWhatTheCounterShows()
        {
            DonjonChallenge challenge = PlayTheRun(DonjonRun.MissionType.COLLECT_COINS);
            StatisticsEventHookBehaviour.Instance.dispatchEvent(StatisticsEventType.KILL_ENEMY, 3);
            StatisticsEventHookBehaviour.Instance.dispatchEvent(StatisticsEventType.SHIELD_COLLECTED, 2);

            Until(() => RunnerStateManager.CurrentState == RunnerStates.RunFinished);
            int shown = Counter("m_coinCounter");
            Until(() => challenge.ownerScore > 0);
            Assert.Equal(shown, challenge.ownerScore);
            Assert.Equal(MGame.runContext.CoinsCollected, challenge.ownerScore);

            // The back office refuses the score of a challenge it does not know: the lobby comes back, no progress screen.
            Until(() => Shown("MDonjonLobby/ButtonCreateGame"));
            Assert.False(Shown(Progress));
        }

        [Fact]
        public void AResistTimeRunScoresTheSecondsTheRunnerLasted()
        {
            DonjonChallenge challenge = PlayTheRun(DonjonRun.MissionType.RESIST_TIME);
            Until(() => challenge.ownerScore > 0);
            // The run started after five seconds at home.
            Assert.InRange(challenge.ownerScore, 1, Time.time - 5);
        }

        [Fact]
        public void AGuardRunScoresTheGuardTheKnightDashesInto()
        {
            DonjonChallenge challenge = PlayTheRun(DonjonRun.MissionType.KILL_GUARDS, DonjonRun.MissionType.KILL_GUARDS);
            // At GO: jump, let go in the air, press again: the dash.
            Host.Tap(new Vector2(240, 400));
            Host.RunSeconds(0.5f);
            Host.Press(new Vector2(240, 400));
            Until(() => challenge.ownerScore > 0);
        }
    }
}
