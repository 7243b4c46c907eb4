/*
 * Checks two back-end paths without a real server. A request sent to a loopback port with nothing
 * listening must end with error code -5, delivered to its callback on the thread that pumps Host
 * frames. The other test builds a challenge summary and checks that DonjonProgression pays the
 * full gain only when owner and guest progress together reach the goal. The back-office prefix is
 * swapped for the request test and restored in finally, so later tests keep the configured server.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ServicesTests : Launch
    {
        /// <summary>
        /// An empty MonoBehaviour that gives DoServerRequest a component to run on.
        /// </summary>
        private class Executor : MonoBehaviour { }

        [Fact]
        public void AServerNobodyAnswersEndsInTheErrorCallbackOnTheMainLoop()
        {
            // Port 0 lets the system pick a free port. Stopping the listener right away leaves a
            // port with nothing listening.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string prefix = BuildInfo.Current.backOfficePrefix;
            BuildInfo.Current.backOfficePrefix = "http://127.0.0.1:" + port + "/";
            try
            {
                Executor executor = new GameObject("executor").AddComponent<Executor>();
                JsonServerResult result = null;
                int callbackThread = -1;
                ServerRequest.DoServerRequest(executor, "api/get/donjon/lobby", new Hashtable { { "nid", "1" } }, r => { result = r; callbackThread = Environment.CurrentManagedThreadId; });

                // Pumps up to 1000 frames, sleeping 5 ms each, because the callback only arrives
                // while frames run.
                for (int i = 0; i < 1000 && result == null; i++) { Host.Frame(); Thread.Sleep(5); }

                Assert.True(result.HasError);
                Assert.Equal(-5, result.ErrorCode);
                Assert.Equal(Environment.CurrentManagedThreadId, callbackThread);
            }
            finally
            {
                BuildInfo.Current.backOfficePrefix = prefix;
            }
        }

        [Fact]
        public void APreviousRoundPaysItsGainOnlyWhenBothScoresTogetherReachTheGoal()
        {
            DonjonChallenge challenge = new DonjonChallenge("c2", new BrasaTiaPlayer(), new DonjonChallenge.RunInfo(), false);
            // Together, 40 and 59 make 99, one short of the goal of 100, so only 10 is paid, and
            // the local score is the guest's 59.
            challenge.previousChallengeSummary = new DonjonChallenge.PreviousChallengeSummary { challengeID = "c1", gain = 50, ownerProgression = 40, guestProgression = 59, goal = 100 };
            DonjonProgression missed = new DonjonProgression(challenge);
            Assert.Equal(10, missed.getRewardAmount());
            Assert.Equal(59, missed.getLocalScore());

            // Raising the guest to 60 brings the total to exactly 100, which pays the full gain of
            // 50.
            challenge.previousChallengeSummary.guestProgression = 60;
            Assert.Equal(50, new DonjonProgression(challenge).getRewardAmount());
        }
    }
}
