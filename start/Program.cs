// The start: does what the Unity player does for this game. It registers the scene builders, loads
// scene 0, runs frames and reads typed commands from standard input, one a line (see README.md).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Start
{
    public static class Program
    {
        public static int Main()
        {
            // The back office and social network stand-in, unless one already answers on the port.
            BackOfficeServer.Start(new Uri(BuildInfo.Current.backOfficePrefix).Port, BuildInfo.Current.bundleIdentifier, BuildInfo.Current.versionCode);
            Launch();
            Run(Console.In, Console.Out);
            PlayerPrefs.Save();
            return 0;
        }

        /// <summary>Registers the scenes and loads scene 0, as the player does at launch.</summary>
        public static void Launch()
        {
            Scenes.Register();
            Application.LoadLevel(0);
            Host.Frame();
        }

        /// <summary>Reads commands until quit, the end of input or the game quits.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            while (!Host.QuitRequested && (line = input.ReadLine()) != null)
            {
                // A word in double quotes may hold spaces (an object path such as ".../Friend 02/ButtonSendGift").
                string[] words = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
                if (words.Length == 0 || words[0].StartsWith("#")) continue;
                if (words[0] == "quit") break;
                try { Execute(words, output); }
                catch (Exception e) { output.WriteLine("error: " + e.Message); }
            }
            if (Host.QuitRequested) output.WriteLine("application quit");
        }

        static void Execute(string[] words, TextWriter output)
        {
            switch (words[0])
            {
                case "wait": Host.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "send": Send(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null); Host.Frame(); break;
                case "press": Host.Press(Point(words)); Host.Frame(); break;
                case "release": Host.Release(); Host.Frame(); break;
                case "tap": Host.Tap(Point(words)); break;
                case "key": Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); Host.Frame(); break;
                case "pause": Host.SetPaused(true); Host.Frame(); break;
                case "resume": Host.SetPaused(false); Host.Frame(); break;
                case "screen": output.Write(ScreenDump.Dump()); break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        }

        static Vector2 Point(string[] words)
        {
            if (words.Length < 3) return new Vector2(Screen.width / 2f, Screen.height / 2f);
            return new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
        }

        /// <summary>SendMessage as a button's UIButtonMessage would; TARGET is an object path or a component type name.</summary>
        public static void Send(string target, string method, string arg)
        {
            GameObject go = Host.Find(target) ?? FindByComponent(target);
            if (go == null) throw new ArgumentException("no object or component " + target);
            if (arg == null) { go.SendMessage(method, SendMessageOptions.RequireReceiver); return; }
            MethodInfo m = go.GetComponents<MonoBehaviour>().Select(c => c.GetType().GetMethod(method,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)).FirstOrDefault(x => x != null && x.GetParameters().Length == 1);
            Type type = m != null ? m.GetParameters()[0].ParameterType : typeof(string);
            object value = type.IsEnum ? Enum.Parse(type, arg, true) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
            go.SendMessage(method, value, SendMessageOptions.RequireReceiver);
        }

        static GameObject FindByComponent(string typeName)
        {
            foreach (GameObject root in Host.Roots)
                foreach (MonoBehaviour c in root.GetComponentsInChildren<MonoBehaviour>(true))
                    if (c.GetType().Name == typeName) return c.gameObject;
            return null;
        }
    }
}
