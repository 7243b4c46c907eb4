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

        /// <summary>The file the test's back office keeps its accounts in.</summary>
        protected readonly string ServerDataPath = Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N") + ".json");

        /// <summary>The test's own back office and social network stand-in, on a free port.</summary>
        protected readonly BackOfficeServer Server;

        protected Launch()
        {
            Environment.SetEnvironmentVariable("UNITY_PREFS_PATH", PrefsPath);
            Environment.SetEnvironmentVariable("RUNNER_SERVER_DATA_PATH", ServerDataPath);
            int port = BackOfficeServer.FreePort();
            Environment.SetEnvironmentVariable("RUNNER_SERVER_PORT", port.ToString());
            BuildInfo.Current = BuildInfo.GetAppInfoFromVersionType(BuildInfo.VersionType.RELEASE);
            Server = BackOfficeServer.Start(port, BuildInfo.Current.bundleIdentifier, BuildInfo.Current.versionCode);
            NewProcess();
        }

        /// <summary>The test's back office started again on its file, with a setting of its own (an environment variable) if given; the test stops it.</summary>
        protected BackOfficeServer RestartServer(string setting = null, string value = null)
        {
            Server.Stop();
            if (setting != null) Environment.SetEnvironmentVariable(setting, value);
            BackOfficeServer server = BackOfficeServer.Start(Server.Port, BuildInfo.Current.bundleIdentifier, BuildInfo.Current.versionCode);
            if (setting != null) Environment.SetEnvironmentVariable(setting, null);
            return server;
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
        /// once per process, the social network session (the plug-in opens the one kept in the save again at init,
        /// as on a device), the billing plug-in's handlers (each launch's store proxy adds its own), and the
        /// localisation manager's first-instance flag (the first one picks the language).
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
            foreach (FieldInfo e in typeof(GoogleIABManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) e.SetValue(null, null);
            typeof(LocalisationManager).GetField("created", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        }

        public virtual void Dispose()
        {
            Host.Reset();
            Server.Stop();
            File.Delete(PrefsPath);
            File.Delete(ServerDataPath);
        }
    }
}
