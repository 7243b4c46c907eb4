// The start: does what the Unity player does for this game. It registers the scene builders, loads
// scene 0, runs frames and reads typed commands from standard input, one a line (see README.md).
using System;
using System.Collections.Generic;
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
            return 0;
        }

        /// <summary>Registers the scenes and loads scene 0, as the player does at launch.</summary>
        public static void Launch()
        {
            Scenes.Register();
            Application.LoadLevel(0);
            Host.Frame();
        }

        /// <summary>Reads commands until quit, the end of input or the game quits; then the player quits (OnApplicationQuit, as Unity sends it).</summary>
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
            Application.Quit();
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
                case "alert": if (!EtceteraAndroid.PressAlertButton(string.Join(" ", words.Skip(1)))) output.WriteLine("no such alert button"); Host.Frame(); break;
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
            go.SendMessage(method, Parse(m != null ? m.GetParameters()[0].ParameterType : typeof(string), arg), SendMessageOptions.RequireReceiver);
        }

        /// <summary>A typed value: an enum by name, an object by its path, the rest by conversion.</summary>
        static object Parse(Type type, string text)
        {
            if (type == typeof(GameObject)) return Host.Find(text) ?? Host.FindPrefab(text);
            return type.IsEnum ? Enum.Parse(type, text, true) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>Sets inspector values given as "field=value", as Unity's inspector does.</summary>
        public static void SetFields(object target, IEnumerable<string> values)
        {
            foreach (string value in values)
            {
                string[] pair = value.Split('=', 2);
                FieldInfo f = target.GetType().GetField(pair[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f == null) throw new MissingFieldException(target.GetType().Name, pair[0]);
                f.SetValue(target, Parse(f.FieldType, pair[1]));
            }
        }

        /// <summary>
        /// Adds to the game scene the developer components RUNNER_DEV_TOOLS names, ';' between them, each
        /// "Type field=value ..." with its inspector values, e.g. "TestGUI;RequestDonjonTest request=GET_LOBBY".
        /// </summary>
        public static void AddDeveloperTools()
        {
            string tools = Environment.GetEnvironmentVariable("RUNNER_DEV_TOOLS");
            if (string.IsNullOrEmpty(tools)) return;
            GameObject go = new GameObject("DeveloperTools");
            foreach (string tool in tools.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] words = tool.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                SetFields(go.AddComponent(typeof(AppInit).Assembly.GetType(words[0], true)), words.Skip(1));
            }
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
