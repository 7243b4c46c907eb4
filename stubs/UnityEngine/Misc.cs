// Stand-in for small UnityEngine types (not Unity's code): LayerMask, Screen, SystemInfo, QualitySettings, GUI, Android JNI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers, then the game's own ones.
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5,
            ["2D UI"] = 8, ["CoinTrigger"] = 9, ["IgnoreDecorBlocSize"] = 10, ["WheelArrow"] = 11,
        };
        public int value { get; set; }
        public static int NameToLayer(string layerName) => layerName != null && layers.TryGetValue(layerName, out int l) ? l : -1;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
    }

    public static class Screen
    {
        // A phone held sideways, as the game is played (landscape).
        public static int width { get; internal set; } = 800;
        public static int height { get; internal set; } = 480;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool fullScreen { get; set; }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1, SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static int graphicsMemorySize => 512;
        static string id;
        // Fixed for this machine: a hash of its name.
        public static string deviceUniqueIdentifier => id ?? (id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant());
    }

    public static class QualitySettings
    {
        static int level = 3;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
    }

    // Immediate-mode GUI draws nothing here; a control answers a tap that ends inside its rectangle (GUI
    // coordinates: origin at the top left of the screen). The engine sends OnGUI once a frame, after LateUpdate.
    public static class GUI
    {
        static bool Tapped(Rect position) => Input.GetMouseButtonUp(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
        public static bool Button(Rect position, string text) => Tapped(position);
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) =>
            Tapped(position) ? leftValue + (rightValue - leftValue) * (Input.mousePosition.x - position.x) / position.width : value;
    }

    // No Java VM here. The game's migration plug-in (brasatia.addonPlugin.MigrationUtils) answers
    // getPreferencesContent with the lines of the device's old preferences file, the file named by
    // ANDROID_PREFS_PATH (no lines when unset or missing), as a list (size, get). Other calls return the
    // type's default value, or an empty object when an object is asked for (getInstance: one of the class).
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        readonly List<string> list;   // a java.util.List, else null

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        AndroidJavaObject(List<string> list) : this("java.util.ArrayList") { this.list = list; }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            object result = null;
            if (className == "brasatia.addonPlugin.MigrationUtils" && methodName == "getPreferencesContent") result = new AndroidJavaObject(PreferencesLines());
            else if (list != null && methodName == "size") result = list.Count;
            else if (list != null && methodName == "get") result = list[(int)args[0]];
            return result is ReturnType r ? r : Empty<ReturnType>();
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => methodName == "getInstance" ? (ReturnType)(object)new AndroidJavaObject(className) : Empty<ReturnType>();
        static T Empty<T>() => typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)(object)new AndroidJavaObject("java.lang.Object") : default;

        static List<string> PreferencesLines()
        {
            string path = Environment.GetEnvironmentVariable("ANDROID_PREFS_PATH");
            return new List<string>(string.IsNullOrEmpty(path) || !File.Exists(path) ? new string[0] : File.ReadAllLines(path));
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
