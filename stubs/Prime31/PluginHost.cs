// Stand-in plumbing for the native side of the plug-ins (not Prime31's code): their callbacks arrive on a later frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	/// <summary>
	/// A native plug-in answers through a message the engine delivers on a later frame, so a caller may call
	/// first and subscribe after; callbacks posted here run on the next Update, in order.
	/// </summary>
	internal static class PluginHost
	{
		private static readonly Queue<Action> s_pending = new Queue<Action>();
		private static PluginHostRunner s_runner;

		internal static void Post(Action callback)
		{
			s_pending.Enqueue(callback);
			if (s_runner == null)
			{
				GameObject go = new GameObject("PluginCallbacks");
				UnityEngine.Object.DontDestroyOnLoad(go);
				s_runner = go.AddComponent<PluginHostRunner>();
			}
		}

		internal static void RunPending()
		{
			// Callbacks posted while these run wait for the next frame.
			for (int n = s_pending.Count; n > 0; n--)
			{
				s_pending.Dequeue()();
			}
		}

		/// <summary>Reads a plug-in's values kept in the device's storage (PlayerPrefs key, "id=value id=value").</summary>
		internal static void Restore<T>(string key, Dictionary<string, T> values)
		{
			values.Clear();
			foreach (string pair in PlayerPrefs.GetString(key).Split(' ', StringSplitOptions.RemoveEmptyEntries))
			{
				int equals = pair.LastIndexOf('=');
				values[pair.Substring(0, equals)] = (T)Convert.ChangeType(pair.Substring(equals + 1), typeof(T), CultureInfo.InvariantCulture);
			}
		}

		/// <summary>Keeps a plug-in's values in the device's storage.</summary>
		internal static void Keep<T>(string key, Dictionary<string, T> values)
		{
			PlayerPrefs.SetString(key, string.Join(" ", values.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}

		/// <summary>Keeps a call of a stand-in that takes the game's output and writes it to the log, so a run shows it.</summary>
		internal static void Record(List<string> calls, string plugin, string call)
		{
			calls.Add(call);
			Debug.Log(plugin + ": " + call);
		}

		/// <summary>"name key=value key=value", the form the stand-ins record calls in.</summary>
		internal static string Describe<T>(string name, IEnumerable<KeyValuePair<string, T>> parameters)
		{
			return parameters == null ? name : name + string.Concat(parameters.Select(p => " " + p.Key + "=" + p.Value));
		}
	}

	internal class PluginHostRunner : MonoBehaviour
	{
		private void Update()
		{
			PluginHost.RunPending();
		}
	}
}
