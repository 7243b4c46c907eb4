/*
 * Drives the game through its menus by sending messages to named screen objects and advancing the
 * host clock, then checks the screen dump, the local wallet, the recorded share calls, and the
 * back office's stored data and error log. Each test launches to the home screen first. The gift
 * tests run Ann and Bea as two devices: before each start, environment variables pick the social
 * user and that user's prefs file. Dispose clears those traces before the base cleanup.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The social network's jobs through the leaderboard and game-over screens: the connection reward, invitations and
    /// shares, publishing, gifts between two accounts on one back office (two devices: a prefs file each), error reports.
    /// </summary>
    public class SocialTests : Launch
    {
        const string Ranking = "MenuInterfaceManager/MLeaderboard/interfaceRanking/m_friendTable/";
        const string Invite = "MenuInterfaceManager/MLeaderboard/interfaceInviteFriends/";
        const string Messages = "MenuInterfaceManager/MLeaderboard/interfaceMessageCenter/";
        /// <summary>
        /// The popup label's path as the screen dump prints it; callers append the quoted text they
        /// expect.
        /// </summary>
        const string Popup = "MenuInterfaceManager/WoodenBoard/Label  label ";

        /// <summary>The engine's dice, fixed: a gift draw of 0.7 is a head start.</summary>
        class Dice : System.Random
        {
            /// <summary>
            /// NextDouble returns Sample in a derived Random, so every such draw reads 0.7.
            /// </summary>
            protected override double Sample() { return 0.7; }
        }

        public override void Dispose()
        {
            // Cleared so a later test in the same process does not start as the last user.
            Environment.SetEnvironmentVariable("RUNNER_SOCIAL_USER", null);
            // File.Delete does nothing for a missing file, so tests that never launched as Ann or
            // Bea dispose without error.
            foreach (string user in new[] { "Ann", "Bea" }) File.Delete(PrefsPath + "." + user);
            base.Dispose();
        }

        static int Coins() { return GameManager.localPlayer.wallet.TotalCoins; }

        /// <summary>
        /// A substring match on the whole dump, so a path prefix also matches rows that carry
        /// longer text.
        /// </summary>
        static void Shows(string text) { Assert.Contains(text, ScreenDump.Dump()); }

        void StartToHome()
        {
            Start();
            // Five seconds of host time for the launch to reach the home screen before the first
            // Send.
            Host.RunSeconds(5);
        }

        /// <summary>Another launch, on the device of the social network's user named (its own prefs file).</summary>
        void LaunchAs(string user)
        {
            Relaunch();
            // Set after Relaunch and before StartToHome, so the new start reads this user and
            // prefs file.
            Environment.SetEnvironmentVariable("RUNNER_SOCIAL_USER", user);
            Environment.SetEnvironmentVariable("UNITY_PREFS_PATH", PrefsPath + "." + user);
            StartToHome();
        }

        static void SignInFromTheLeaderboard()
        {
            Send("MHome", "onLeaderboardButtonClicked");
            // Each two-second run lets the screen open, then lets the sign-in finish before the
            // caller continues.
            Host.RunSeconds(2);
            Send("MLeaderboardRanking", "onFacebookLoginClicked");
            Host.RunSeconds(2);
        }

        [Fact]
        public void TheFirstSocialSignInPaysTheConnectionRewardOnce()
        {
            StartToHome();
            int before = Coins();
            SignInFromTheLeaderboard();
            // The connection reward is a flat 10000 coins over the total read before sign-in.
            Assert.Equal(before + 10000, Coins());

            // The next launch signs in on the dungeon screen, which makes its server account again: no second reward.
            Relaunch();
            StartToHome();
            Send("MHome", "onDonjonButtonClicked");
            Host.RunSeconds(2);
            Send("MDonjonLobby", "onCreateGameButtonClicked");
            Send("MDonjonConnexion", "onFacebookLoginClicked");
            Host.RunSeconds(2);
            // The random-game choice shows that the dungeon sign-in went through, so the unchanged
            // total below means no reward and not a failed sign-in.
            Shows("CreateGameChoice/ButtonRandom");
            Assert.Equal(before + 10000, Coins());
        }

        [Fact]
        public void TheInviteScreenListsTheFriendsWhoDontPlayAndInvitingTwoShowsInvitationSent()
        {
            // The server restarts with two friends who don't play; it is stopped in finally so a
            // failed assert leaves no server running.
            BackOfficeServer server = RestartServer("RUNNER_SOCIAL_FRIENDS", "Cid Moss,Dan Reed");
            try
            {
                StartToHome();
                SignInFromTheLeaderboard();
                Send("MLeaderboardCommon", "onInviteFriendsButtonClicked");
                Host.RunSeconds(2);
                foreach (string friend in new[] { "Friend M - Cid", "Friend R - Dan" })
                {
                    // The popup must be gone before each click, so the two-second wait after each
                    // popup has to let it close or the second pass fails.
                    Assert.DoesNotContain(Popup, ScreenDump.Dump());
                    Send(Invite + "m_inviteFriendTable/" + friend + "/ButtonInvite", "OnClick");
                    Host.RunSeconds(0.5f);
                    Shows(Popup + "\"Invitation sent!\"");
                    Host.RunSeconds(2);
                }
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void WithoutTheSocialNetworkTheInviteButtonSharesByMailSmsAndTweet()
        {
            StartToHome();
            Send("MHome", "onLeaderboardButtonClicked");
            Host.RunSeconds(2);
            Send("MLeaderboardCommon", "onInviteFriendsButtonClicked");
            // Counting first lets Skip keep only the three calls these clicks add.
            int before = EtceteraAndroid.calls.Count;
            foreach (string kind in new[] { "Mail", "SMS", "Twitter" })
                Send(Invite + "SharePopup/ButtonShare" + kind, "OnClick");
            string shared = string.Join("\n", EtceteraAndroid.calls.Skip(before));
            // The mail call carries subject and body between pipes.
            Assert.Contains("showEmailComposer |Play with me|Come and play with me!", shared);
            Assert.Contains("showSMSComposer Come and play with me!", shared);
            Assert.Contains("showWebView http://twitter.com/intent/tweet?text=Come%20and%20play%20with%20me!", shared);
        }

        [Fact]
        public void PublishingTheScoreAtTheGameOverShowsScorePublished()
        {
            StartToHome();
            SignInFromTheLeaderboard();
            Send("MLeaderboard", "onBackButtonPressed");
            Host.RunSeconds(2);
            Send("MHome", "onPressToPlayClicked");
            Host.RunSeconds(2);
            // The 120 here is the distance that comes back as the title's "120 meters".
            ApplicationManager.Instance.onGameFinished(new RunResult(false, 0, 0, 120));
            Host.RunSeconds(8);
            // Both screens are passed in this order before the score screen's publish button is
            // reachable.
            foreach (string step in new[] { "MGameOverDeathTutorial", "MGameOverQuestOver" })
            {
                Send("MenuInterfaceManager/MGameOver/" + step + "/ButtonNext", "OnClick");
                Host.RunSeconds(6);
            }
            Send("MenuInterfaceManager/MGameOver/MGameOverScore/ButtonPublish", "OnClick");
            Host.RunSeconds(0.5f);
            Shows(Popup + "\"Score published!\"");

            // The run's Open Graph object, as the back office keeps it: a well-formed address whose title reads back whole.
            string objectUrl = System.Text.Json.JsonDocument.Parse(File.ReadAllText(ServerDataPath)).RootElement.GetProperty("kept").GetProperty("$values")
                .EnumerateArray().Single(f => f.TryGetProperty("distance", out _)).GetProperty("distance").GetString();
            // Single throws unless exactly one kept entry has a distance.
            Assert.True(Uri.IsWellFormedUriString(objectUrl, UriKind.Absolute), objectUrl);
            // ParseQueryString decodes the title, so spaces and the colon must round-trip through
            // the address.
            Assert.Equal("My score: 120 meters", System.Web.HttpUtility.ParseQueryString(new Uri(objectUrl).Query)["title"]);
        }

        /// <summary>
        /// Bea, then Ann sign in; Ann sends Bea a gift from her ranking (a second send waits for the cooldown); Bea's next
        /// launch, still signed in, opens her message center.
        /// </summary>
        void AnnSendsBeaAGift()
        {
            // Bea signs in first and Ann second, and they share one back office.
            LaunchAs("Bea");
            SignInFromTheLeaderboard();
            LaunchAs("Ann");
            SignInFromTheLeaderboard();
            // Bea is expected in Ann's ranking as the row "Friend 02".
            Send(Ranking + "Friend 02/ButtonSendGift", "OnClick");
            Host.RunSeconds(0.5f);
            Shows(Ranking + "Friend 02/m_labelScore  label \"Gift sent!\"");
            // Wall-clock sleep, not host time: the remaining-time label is read after more than a
            // second of real time since the first send.
            Thread.Sleep(1100);
            Send(Ranking + "Friend 02/ButtonSendGift", "OnClick");
            Shows(Ranking + "Friend 02/m_labelTimeRemaining  label \"03h59\"");
            // Bea's prefs file keeps her signed in, so this launch needs no second sign-in.
            LaunchAs("Bea");
            Send("MHome", "onLeaderboardButtonClicked");
            Host.RunSeconds(2);
            Send("MLeaderboardCommon", "onMessageCenterButtonClicked");
            Host.RunSeconds(1);
            Shows(Messages + "m_messageTable/Message 1/m_labelMessage  label \"Ann sent you a gift\"");
            Shows(Messages + "m_labelTitle  label \"One gift\"");
            Shows(Messages + "m_labelNotificationCount  label \"1\"");
        }

        [Fact]
        public void AGiftAnnSendsIsListedInBeasMessageCenterAndAcceptingGivesItOnce()
        {
            AnnSendsBeaAGift();
            int headStarts = RunnerSingleton.Instance.HeadStartItem.Count;
            // Reflection replaces UnityEngine.Random's private static generator with Dice, and it
            // must happen before the accept so the gift draw reads 0.7.
            typeof(UnityEngine.Random).GetField("s_Random", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new Dice());
            Send(Messages + "m_messageTable/Message 1/ButtonAccept", "OnClick");
            Host.RunSeconds(0.5f);
            Shows(Messages + "m_messageTable/Message 1/m_labelMessage  label \"Head start\"");
            // Exactly one head start is added for the one accepted gift.
            Assert.Equal(headStarts + 1, RunnerSingleton.Instance.HeadStartItem.Count);
            // The accept button leaves the row, so the gift cannot be taken twice from this
            // screen.
            Assert.DoesNotContain("Message 1/ButtonAccept", ScreenDump.Dump());
            Host.RunSeconds(3);
            Shows(Messages + "m_labelTitle  label \"No gift\"");
            // Asked again, the network lists it no more.
            Send("MLeaderboardCommon", "onMessageCenterButtonClicked");
            Send("MLeaderboardCommon", "onMessageCenterButtonClicked");
            Host.RunSeconds(1);
            Shows(Messages + "m_labelTitle  label \"No gift\"");
        }

        [Fact]
        public void AGiftAcceptedOnAnotherDeviceFailsHereAndTheErrorReportShowsInTheBackOfficeLog()
        {
            AnnSendsBeaAGift();
            // The request id comes from the row's component, the same request the accept button
            // would act on.
            string request = Host.Find(Messages + "m_messageTable/Message 1").GetComponent<MLeaderboardMessageRow>().GiftRequest.RequestId;
            // Deleting the request on the graph API with Bea's token takes the gift away outside
            // this launch, so the accept that follows finds it gone.
            new HttpClient().Send(new HttpRequestMessage(HttpMethod.Delete, BuildInfo.Current.graphApiPrefix + request + "?access_token=Bea"));
            int coins = Coins();
            StringWriter log = new StringWriter();
            TextWriter stderr = Console.Error;
            // Stderr is captured because the error report is checked in the log, and finally
            // restores it even if the click throws.
            Console.SetError(log);
            try
            {
                Send(Messages + "m_messageTable/Message 1/ButtonAccept", "OnClick");
                Host.RunSeconds(0.5f);
            }
            finally
            {
                Console.SetError(stderr);
            }
            Shows(Popup + "\"An error occurred.\"");
            // After the failure the accept button stays on the row.
            Shows(Messages + "m_messageTable/Message 1/ButtonAccept");
            // A failed accept leaves the coin total unchanged.
            Assert.Equal(coins, Coins());
            // The log is split into lines, and one of them must be the error report with the
            // deletion failure in its data.
            Assert.Contains(log.ToString().Split('\n'), l => l.StartsWith("Back office: api/report/error") && l.Contains(" data=Error deleting app request: false"));
        }
    }
}
