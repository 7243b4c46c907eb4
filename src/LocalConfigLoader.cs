/*
 * Reads key=value lines from a dot-file in the user's home folder and applies the one recognised
 * key, accessToken, to the shared instance's access token.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public static class LocalConfigLoader
{
	private static Dictionary<string, int> stringsValue;
	public static bool TryLoadLocalConfig()
	{
		try
		{
			// USERPROFILE is checked first, then HOME; with neither set, loading fails without
			// opening any file.
			string homePath = Environment.GetEnvironmentVariable("USERPROFILE");
			if (homePath == null)
				homePath = Environment.GetEnvironmentVariable("HOME");
			if (homePath == null)
				return false; // can't find the home user path

			FileStream stream = new FileStream(homePath + "/.brasatiaFBConfig", FileMode.Open);
			TextReader reader = new StreamReader(stream);

			// A line is skipped when it starts with // exactly, with no leading spaces; lines
			// without '=' are ignored, and anything after a second '=' is dropped.
			string []lines = reader.ReadToEnd().Split('\n');
			foreach (string line in lines)
			{
				if (line.StartsWith("//"))
					continue;

				if (line.Contains("="))
				{
					string[] bits = line.Split('=');
					InterpreteLine(bits[0], bits[1]);
				}
			}

			stream.Close();
			return true;
		}
		catch (Exception e)
		{
			// Any failure, including a missing file, is logged and reported as false.
			Debug.LogError("cannot load local FB config: "+e);
			return false;
		}
	}

	private static void InterpreteLine(string key, string value)
	{
		string k = key.Trim();
		int curMode;
		// The key table is built on first use and maps each key to a mode number; only mode 0 is
		// handled, so other keys are logged as unknown.
		if (stringsValue == null)
			stringsValue = new Dictionary<string, int>() {
				{"accessToken", 0},
			};
		if (k != null && stringsValue.TryGetValue(k, out curMode) && curMode == 0)
		{
			Facebook.instance.accessToken = value.Trim();
		} else {
			Debug.LogWarning("unknown key : "+key);
		}
	}
}
