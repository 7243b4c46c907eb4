using UnityEngine;

/// <summary>
/// The game's save store. Every value goes through EncryptedPrefs over PlayerPrefs, so keys and
/// values are stored XOR-encoded as base64; bools are stored as ints 1 and 0.
/// </summary>
public static class PlayerPrefsStore
{
	/// <summary>
	/// Key the store's values are encoded with (MigrationRunner re-encodes old saves with it).
	/// Saves made with another key read as missing.
	/// </summary>
	public const string EncodingKey = "runner.save.store";

	private static readonly EncryptedPrefs s_prefs = new EncryptedPrefs(new PlayerPrefsAccessor(), EncodingKey);

	public static int GetInt(string key, int defaultValue)
	{
		return s_prefs.loadInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		s_prefs.saveValue(key, value);
	}

	public static float GetFloat(string key, float defaultValue)
	{
		return s_prefs.loadFloat(key, defaultValue);
	}

	public static void SetFloat(string key, float value)
	{
		s_prefs.saveValue(key, value);
	}

	public static string GetString(string key, string defaultValue)
	{
		return s_prefs.loadString(key, defaultValue);
	}

	/// <summary>
	/// A null value is stored as an empty string.
	/// </summary>
	public static void SetString(string key, string value)
	{
		s_prefs.saveValue(key, value ?? string.Empty);
	}

	public static bool GetBool(string key, bool defaultValue)
	{
		return s_prefs.loadBool(key, defaultValue);
	}

	public static void SetBool(string key, bool value)
	{
		s_prefs.saveValue(key, value);
	}

	public static bool HasKey(string key)
	{
		return s_prefs.hasKey(key);
	}
}
