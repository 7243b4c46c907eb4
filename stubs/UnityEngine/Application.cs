// Stand-in for UnityEngine's Application, Time, Random, Debug and their enums (not Unity's code).
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Portuguese = 28, Russian = 30, Spanish = 34, Unknown = 42 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback s_LogCallback;

		/// <summary>
		/// Always Android in this stub, whatever machine runs it; Unity reports the platform the
		/// player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		// The device's language: this machine's locale (LC_ALL, else LANG), e.g. fr_FR.UTF-8 is French; C or none is English.
		public static SystemLanguage systemLanguage
		{
			get
			{
				string locale = Environment.GetEnvironmentVariable("LC_ALL");
				if (string.IsNullOrEmpty(locale)) locale = Environment.GetEnvironmentVariable("LANG");
				string code = string.IsNullOrEmpty(locale) ? "en" : locale.Split('_', '.', '@')[0].ToLowerInvariant();
				switch (code)
				{
					case "c": case "posix": case "en": return SystemLanguage.English;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "it": return SystemLanguage.Italian;
					case "pt": return SystemLanguage.Portuguese;
					case "ru": return SystemLanguage.Russian;
					case "es": return SystemLanguage.Spanish;
					default: return SystemLanguage.Unknown;
				}
			}
		}
		/// <summary>
		/// Fixed at a local-network connection in this stub; Unity reports the device's current
		/// reachability, NotReachable included.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }

		public static void Quit() { Engine.Quit(); }
		public static void RegisterLogCallback(LogCallback handler) { s_LogCallback = handler; }
		// Runs the scene builder the host registered for the index (at the end of the frame when called during one).
		public static void LoadLevel(int index) { Engine.LoadLevel(index, false, null); }
		public static void LoadLevelAdditive(int index) { Engine.LoadLevel(index, true, null); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { var op = new AsyncOperation(); Engine.LoadLevel(index, true, op); return op; }
	}

	// Each frame lasts 1/60 s of real time, scaled by timeScale.
	public static class Time
	{
		internal static double s_Time, s_FixedTime, s_Real;
		internal static float s_Delta;
		internal static int s_Frame;
		internal static bool s_InFixed;
		static float s_Scale = 1f;

		public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_Delta; } }
		public static float time { get { return (float)(s_InFixed ? s_FixedTime : s_Time); } }
		public static float fixedDeltaTime { get; set; } = 1f / 60f;
		public static float fixedTime { get { return (float)s_FixedTime; } }
		public static float timeScale { get { return s_Scale; } set { s_Scale = Math.Max(0f, value); } }
		public static int frameCount { get { return s_Frame; } }
		public static float realtimeSinceStartup { get { return (float)s_Real; } }

		internal static void Reset() { s_Time = s_FixedTime = s_Real = 0; s_Delta = 0; s_Frame = 0; s_Scale = 1f; fixedDeltaTime = 1f / 60f; }
	}

	// Seeded, so runs repeat.
	public static class Random
	{
		const int Seed = 1234;
		static System.Random s_Random = new System.Random(Seed);
		public static float value { get { return (float)s_Random.NextDouble(); } }
		/// <summary>
		/// value never reaches 1 here, so max itself is never returned, unlike Unity, whose float
		/// Range can return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
		internal static void Reset() { s_Random = new System.Random(Seed); }
	}

	// Prints to standard error, so the start's standard output stays clean; every entry also goes to the
	// handler given to Application.RegisterLogCallback.
	public static class Debug
	{
		static bool s_InCallback;
		public static void Log(object message) { Write(LogType.Log, message, null); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
		public static void LogError(object message) { Write(LogType.Error, message, null); }
		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
		}
		/// <summary>
		/// Draws nothing in this stub; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text + (type == LogType.Exception ? "\n" + stackTrace : ""));
			var handler = Application.s_LogCallback;
			if (handler == null || s_InCallback) return;
			if (stackTrace == null) stackTrace = type == LogType.Error ? new System.Diagnostics.StackTrace(2, true).ToString() : "";
			s_InCallback = true;
			try { handler(text, stackTrace, type); }
			catch (Exception e) { Console.Error.WriteLine("Exception in log callback: " + e); }
			finally { s_InCallback = false; }
		}
	}

	public class StackTraceUtility
	{
		public static string ExtractStackTrace() { return new System.Diagnostics.StackTrace(1, true).ToString(); }
	}
}
