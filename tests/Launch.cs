using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test starts from an empty scene with its own prefs file, as a fresh install.</summary>
    public abstract class Launch : IDisposable
    {
        protected readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N") + ".prefs");

        protected Launch()
        {
            Environment.SetEnvironmentVariable("UNITY_PREFS_PATH", PrefsPath);
            Host.Reset();
        }

        /// <summary>Launches the game through the start, as `dotnet run --project start` does.</summary>
        protected void Start() { global::Start.Program.Launch(); }

        /// <summary>Quits and launches again on the same prefs file.</summary>
        protected void Relaunch()
        {
            PlayerPrefs.Save();
            Host.Reset();
        }

        public void Dispose()
        {
            Host.Reset();
            File.Delete(PrefsPath);
        }
    }
}
