using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test starts from an empty scene with its own prefs file, as a fresh install.</summary>
    public abstract class Launch : IDisposable
    {
        protected readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N") + ".prefs");

        /// <summary>The test's own back office and social network stand-in, on a free port.</summary>
        protected readonly BackOfficeServer Server;

        protected Launch()
        {
            Environment.SetEnvironmentVariable("UNITY_PREFS_PATH", PrefsPath);
            int port = BackOfficeServer.FreePort();
            Environment.SetEnvironmentVariable("RUNNER_SERVER_PORT", port.ToString());
            BuildInfo.Current = BuildInfo.GetAppInfoFromVersionType(BuildInfo.VersionType.RELEASE);
            Server = BackOfficeServer.Start(port, BuildInfo.Current.bundleIdentifier, BuildInfo.Current.versionCode);
            NewProcess();
        }

        /// <summary>Launches the game through the start, as `dotnet run --project start` does.</summary>
        protected void Start() { global::Start.Program.Launch(); }

        /// <summary>SendMessage as a button's UIButtonMessage would (the start's `send`), then a frame.</summary>
        protected static void Send(string target, string method)
        {
            global::Start.Program.Send(target, method, null);
            Host.Frame();
        }

        /// <summary>Frames until the runner is past the walk-in (GO) and running.</summary>
        protected static void UntilRunning()
        {
            for (int i = 0; i < 900 && RunnerStateManager.CurrentState != RunnerStates.Play; i++) Host.Frame();
            Assert.Same(RunnerStates.Play, RunnerStateManager.CurrentState);
        }

        /// <summary>Takes an entity from its pool and puts it at the runner (plus an offset), as the spawn data places one.</summary>
        protected static Transform AtRunner(string poolType, float dx = 0, float dy = 0)
        {
            Transform t = SingletonMonoBehaviour<PoolManager>.Instance.getOrCreateInstance(poolType, true);
            t.position = GameManager.Runner.position + new Vector3(dx, dy, 0);
            ObjectHelper.SetActive(t.gameObject, true);
            return t;
        }

        /// <summary>Sets a field the inspector sets (a scene value).</summary>
        protected static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>Quits and launches again on the same prefs file.</summary>
        protected void Relaunch()
        {
            PlayerPrefs.Save();
            NewProcess();
        }

        /// <summary>
        /// What a new process starts without: the scene, the runner state machine's and the entity spawner's
        /// static listeners (the destroyed objects' handlers an earlier launch left), the hero registry, built
        /// once per process, and the social network session.
        /// </summary>
        static void NewProcess()
        {
            Host.Reset();
            Facebook.instance.accessToken = Facebook.instance.appAccessToken = null;
            foreach (string e in new[] { "onStateEnter", "onStateExit" })
                typeof(RunnerStateManager).GetField(e, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            typeof(EntityIntervalSystem).GetField("_onEntityGroupInstanciated", BindingFlags.Static | BindingFlags.NonPublic)
                .SetValue(null, new EntityIntervalSystem.EntityGroupInstanciatedHandler(group => { }));
            typeof(HeroRegistry).GetField("_SingletonInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        public void Dispose()
        {
            Host.Reset();
            Server.Stop();
            File.Delete(PrefsPath);
        }
    }
}
