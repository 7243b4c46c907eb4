// Stand-in for UnityEngine's Resources and TextAsset (not Unity's code): reads the game's Resources folder; missing art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { using (var r = new StreamReader(new MemoryStream(m_Bytes), true)) return r.ReadToEnd(); } }
	}

	public sealed class Resources
	{
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		static readonly string[] s_Extensions = { "", ".txt", ".json", ".bytes", ".xml", ".csv" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		// A file under Resources/ (path with or without its extension) is a TextAsset; other asset types
		// (textures, clips, materials, fonts...) come back blank, named after the path's last part.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			if (s_Loaded.TryGetValue(key, out Object known) && known) return known;
			Object asset = null;
			string file = Array.Find(Array.ConvertAll(s_Extensions, e => Path.Combine(AppContext.BaseDirectory, "Resources", path + e)), File.Exists);
			if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) asset = new TextAsset(File.ReadAllBytes(file));
			else if (systemTypeInstance != typeof(Object) && typeof(Object).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAbstract
			         && !typeof(Component).IsAssignableFrom(systemTypeInstance) && systemTypeInstance != typeof(GameObject))
			{
				try { asset = (Object)Activator.CreateInstance(systemTypeInstance, true); }
				catch (MissingMethodException) { asset = (Object)RuntimeHelpers.GetUninitializedObject(systemTypeInstance); }
			}
			if (asset == null) return null;
			asset.name = Path.GetFileName(path);
			return s_Loaded[key] = asset;
		}
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var kv in new List<KeyValuePair<string, Object>>(s_Loaded)) if ((object)kv.Value == assetToUnload) s_Loaded.Remove(kv.Key);
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
		internal static void Reset() { s_Loaded.Clear(); }
	}
}
