// The engine stand-in's own host API (not Unity's): scene builders, frames, input, pause/quit, prefabs, paths.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		public static void RegisterScene(int index, Action builder) { Engine.s_Scenes[index] = builder; }
		// Destroys every object (prefabs too) and starts time, Random, input, quit and pending loads afresh;
		// scene registrations stay; PlayerPrefs are read from the file again on next use.
		public static void Reset() { Engine.Reset(); }
		// One frame: 1/60 s of real time, scaled by Time.timeScale.
		public static void Frame() { Engine.Frame(); }
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Round(seconds * 60.0)); }

		// Touch (and mouse button 0) down from the next frame on, held until Release.
		public static void Press(Vector2 screenPos) { Input.Press(screenPos); }
		public static void Release() { Input.Release(); }
		public static void Tap(Vector2 screenPos) { Press(screenPos); Frame(); Release(); Frame(); }
		// GetKeyDown(key) is true during the next frame only.
		public static void Key(KeyCode key) { Input.Key(key); }

		public static void SetPaused(bool paused) { Engine.Pause(paused); }
		public static bool QuitRequested { get { return Engine.s_Quit; } }

		// Takes a tree out of the scene: no messages, not found, survives level loads; Instantiate copies it into the scene.
		public static GameObject MakePrefab(GameObject go) { return Engine.MakePrefab(go); }
		public static IEnumerable<GameObject> Roots { get { return Engine.Roots(); } }
		// A prefab by its name (as the inspector takes an asset); null if none.
		public static GameObject FindPrefab(string name) { return Engine.Prefabs().FirstOrDefault(go => go.name == name); }

		// "Root/Child/Grandchild", active or not; null if none.
		public static GameObject Find(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject root in Engine.Roots())
			{
				if (root.name != first) continue;
				if (slash < 0) return root;
				Transform t = root.transform.Find(path.Substring(slash + 1));
				if ((object)t != null) return t.gameObject;
			}
			return null;
		}

		public static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.parent; (object)t != null; t = t.parent) path = t.name + "/" + path;
			return path;
		}
	}
}
