/*
 * Brings stored preferences up to date when the app version grows. RunMigrations compares the
 * build's version with the one saved under a PlayerPrefs key. When the build is newer, it hands
 * the old version to applySomeMigrationProcesses, which sorts the registered steps by introduction
 * version and runs each step introduced after the old version. Each step must tolerate being run
 * again, because it decides for itself whether any work is left. EncryptedPrefsMigration recovers
 * the key that Android preferences were encrypted with and re-saves those entries under the
 * current store key. CharacterPrefsMigration seeds character preferences, and PlayerPrefsAccessor
 * adapts PlayerPrefs for the EncryptedPrefs wrappers.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using brasatia.model;
using brasatia.utils;
using brasatia.utils.migration;

class PlayerPrefsAccessor : brasatia.utils.UserPreferencesAccessor
{
	public void saveValue(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
	
	public void saveValue(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
	
	public void saveValue(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}
	
	/// <summary>
	/// Bools are stored as ints, 1 for true and 0 for false.
	/// </summary>
	public void saveValue(string key, bool value)
	{
		saveValue(key, value ? 1 : 0);
	}
	
	public string loadString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}
	
	public int loadInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}
	
	public float loadFloat(string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}
	
	public bool loadBool(string key, bool defaultValue)
	{
		// The key is checked first, so defaultValue applies only to a missing key; any stored int
		// other than 1 reads as false.
		if (hasKey(key))
		{
			return loadInt(key, 0) == 1;
		}
		return defaultValue;
	}
	
	public bool hasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}
	
	public void deleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}
}

class EncryptedPrefsMigration : MigrationStep
{
	private const string KEY_UPGRADED_PLAYER_PREFS = "encryptedPlayerPrefsUpgradedKey";
	private const string ADDON_KEY_MARKER = "18.6314";

	public string getIntroductionVersion()
	{
		// Version introducing encrypted PlayerPrefs
		return "0.4.4";
	}
	
	public void migrate()
	{
		// The marker key written at the end makes this step run once. A run that returns early on
		// empty preferences writes no marker, so the step is tried again on a later run.
		if (PlayerPrefs.HasKey(KEY_UPGRADED_PLAYER_PREFS))
		{
			// Migration has already been made:
			return;
		}
		
		AndroidJavaObject migrationUtils = null;
		// Calls into the Android Java plugin to get the raw preference file as a list of lines, so
		// this step needs an Android runtime.
		using (var migrationUtilsClass = new AndroidJavaClass("brasatia.addonPlugin.MigrationUtils"))
		{
			migrationUtils = migrationUtilsClass.CallStatic<AndroidJavaObject>("getInstance");
		}
		var preferencesContent = migrationUtils.Call<AndroidJavaObject>("getPreferencesContent");
		var preferencesCount = preferencesContent.Call<int>("size");
		if (preferencesCount == 0)
		{
			return;
		}
		var preferencesFile = new List<string>();
		for (var i = 0; i < preferencesCount; i++)
		{
			preferencesFile.Add(preferencesContent.Call<string>("get", i));
		}
		
		// Retrieving the encrypted preferences from the file content:
		var encryptedPreferences = new Dictionary<byte[], byte[]>();
		var actualKeysBase64 = new List<string>();
		foreach (var line in preferencesFile)
		{
			var curlLine = line.Trim();
			// Each entry looks like <string name="K">V</string>. Splitting on quotes puts K at
			// index 1. Splitting on angle brackets gives empty, string name="K", V, /string,
			// empty, so V is at index 2.
			if (curlLine.StartsWith("<string"))
			{
				var encodedKeyBase64 = curlLine.Split('"')[1];
				var encodedValueBase64 = curlLine.Split('<', '>')[2];
				// Only entries whose name and value both decode as base64 are kept, and the base64
				// name is also kept for the re-save pass.
				try
				{
					var encodedKey = System.Convert.FromBase64String(encodedKeyBase64);
					var encodedValue = System.Convert.FromBase64String(encodedValueBase64);
					encryptedPreferences.Add(encodedKey, encodedValue);
					actualKeysBase64.Add(encodedKeyBase64); // Keep the base64 version cause it's easier to retrieve later
				}
				catch (FormatException)
				{
					//It was not an encrypted field, just continue
				}
			}
		}

		var decodedKeys = getExpectedKeys();
		
		var encodingKey = findEncodingKey(encryptedPreferences, decodedKeys);
		
		// When no stored name reveals the old key, the code falls back to a key built from the
		// device identifier, with the same suffix that findEncodingKeyForOneExpectedKey appends.
		if (encodingKey == null)
		{
			encodingKey = SystemInfo.deviceUniqueIdentifier + Math.Log(123456789.0).ToString();
		}
		
		migratePreferences(encodingKey, actualKeysBase64);
		
		// Saved explicitly so the marker reaches storage right away and the migration is not
		// repeated.
		PlayerPrefs.SetString(KEY_UPGRADED_PLAYER_PREFS, "true");
		PlayerPrefs.Save(); //Make sure we don't migrate once again
	}
	
	private static void migratePreferences(string encodingKey, List<string> actualKeysBase64)
	{
		// selectedAccessor reads with the recovered old key and decipheredAccessor writes with the
		// store's current key. For each stored base64 name, the value is copied across as raw
		// bytes when the old-key accessor reports the key present.
		var selectedAccessor = new EncryptedPrefs(new PlayerPrefsAccessor(), encodingKey);
		var decipheredAccessor = new EncryptedPrefs(new PlayerPrefsAccessor(), PlayerPrefsStore.EncodingKey);
		foreach (var keyBase64 in actualKeysBase64)
		{
			var decodedKey = selectedAccessor.DecodeValue(keyBase64);
			if (selectedAccessor.hasKey(decodedKey))
			{
				var encodedValue = selectedAccessor.LoadBytes(decodedKey);
				decipheredAccessor.SaveBytes(decodedKey, encodedValue);
			}
		}
	}
	
	private static string findEncodingKey(Dictionary<byte[], byte[]> prefs, List<string> expectedKeys)
	{
		var bytesKeys = prefs.Keys.ToList();
		// Longer encrypted names are tried first, and the first one that yields a key wins; null
		// means none did.
		bytesKeys.Sort((x, y) => y.Length.CompareTo(x.Length));
		foreach (var encryptedKey in bytesKeys)
		{
			var keyAndDefault = findEncodingKeyForOneExpectedKey(encryptedKey, expectedKeys);
			if (keyAndDefault != null)
			{
				return keyAndDefault;
			}
		}
		return null;
	}
	
	private static string findEncodingKeyForOneExpectedKey(byte[] encryptedKey, List<string> expectedKeys)
	{
		// Only the first 32 bytes of an encrypted name are used.
		if (encryptedKey.Length > 32)
		{
			var arrayOfGoodLength = new byte[32];
			System.Array.Copy(encryptedKey, arrayOfGoodLength, 32);
			encryptedKey = arrayOfGoodLength;
		}
		
		foreach (var expectedKey in expectedKeys)
		{
			// Each candidate plain name is XOR-ed with the encrypted name, then 57 is subtracted
			// from each byte modulo 256, so byte 10 becomes 209. For the right candidate, the
			// result holds a numeric key followed by the marker.
			var plainKeyBytes = xorKey(encryptedKey, expectedKey);
			for (int i = 0; i < plainKeyBytes.Length; i++)
			{
				plainKeyBytes[i] = (byte)((plainKeyBytes[i] - 57 + 256) % 256);
			}
			var plainKey = System.Text.Encoding.UTF8.GetString(plainKeyBytes);
			if (!plainKey.Contains(ADDON_KEY_MARKER))
			{
				continue;
			}
			var positionOfAddonKey = plainKey.IndexOf(ADDON_KEY_MARKER);
			
			var supposedEncodingKey = plainKey.Substring(0, positionOfAddonKey);
			long testResult;
			// The text before the marker must parse as a long; otherwise the next candidate is
			// tried.
			if (long.TryParse(supposedEncodingKey, out testResult))
			{
				//We found the proper encoding key !
				return supposedEncodingKey + Math.Log(123456789.0).ToString();
			}
		}
		
		return null;
	}

	private static byte[] xorKey(byte[] encryptedKeyBytes, string expectedkey)
	{
		var pw = System.Text.Encoding.UTF8.GetBytes(expectedkey);
		var xorCrypter = new EncryptedPrefs.XORCryptoTransform(pw);
		var plainKeyBytes = new byte[encryptedKeyBytes.Length];
		xorCrypter.TransformBlock(encryptedKeyBytes, 0, encryptedKeyBytes.Length, plainKeyBytes, 0);
		return plainKeyBytes;
	}

	private static List<string> getExpectedKeys()
	{
		// The candidate names are the values of PrefKeys' public string fields, read with a null
		// target and sorted longest first.
		var type = typeof(PrefKeys);
		var myfields = type.GetFields();
		var myConstants = myfields.Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(null)).Cast<String>().ToList();
		myConstants.Sort((x, y) => y.Length.CompareTo(x.Length));
		return myConstants;
	}
}


public class MigrationRunner
{

	private const string LATEST_VERSION_OF_PLAYERPREFERENCES_MIGRATION_PROCESS_KEY = "MIGRATION_SYSTEM_VERSION_KEY";

	public static void RunMigrations()
	{
		string curVersion = BuildInfo.Current.versionString;

		// With no stored value, the previous version defaults to 0.4.4, so the two steps shown,
		// both introduced at 0.4.4, are not run on that path.
		string tmpPreviousVersion = PlayerPrefs.GetString(LATEST_VERSION_OF_PLAYERPREFERENCES_MIGRATION_PROCESS_KEY, "0.4.4");

		if (compareVersions(curVersion, tmpPreviousVersion) > 0)
		{
			applySomeMigrationProcesses(tmpPreviousVersion);
		}

		// The current version is stored whether or not any migration ran.
		PlayerPrefs.SetString(LATEST_VERSION_OF_PLAYERPREFERENCES_MIGRATION_PROCESS_KEY, curVersion);
	}

	private static void applySomeMigrationProcesses(string previousAppVersion)
	{
		var migrationProcesses = fetchMigrationProcesses();
		// Sorting by introduction version makes older steps run before newer ones.
		migrationProcesses.Sort((x, y) => compareVersions(x.getIntroductionVersion(), y.getIntroductionVersion()));

		foreach (var eachProcess in migrationProcesses)
		{
			string versionOfIntroduction = eachProcess.getIntroductionVersion();
			// Only steps introduced strictly after the previous version run; a step introduced at
			// the previous version itself is skipped.
			if (compareVersions(versionOfIntroduction, previousAppVersion) > 0)
			{
				// We always apply the process, it's up to the migration itself to check if it should really be executed or not (it might have been already done)
				eachProcess.migrate();
			}
		}
	}

	private static int compareVersions(string a, string b)
	{
		var aParts = a.Split('.');
		var bParts = b.Split('.');
		// Parts are compared left to right. Missing parts count as 0, and non-numeric parts fall
		// back to ordinal comparison. So 0.10 is newer than 0.9, 1.0 equals 1, and 0.4.4b is newer
		// than 0.4.4.
		for (int i = 0; i < Math.Max(aParts.Length, bParts.Length); i++)
		{
			string aPart = i < aParts.Length ? aParts[i] : "0";
			string bPart = i < bParts.Length ? bParts[i] : "0";
			int aNum, bNum;
			int cmp = int.TryParse(aPart, out aNum) && int.TryParse(bPart, out bNum) ? aNum.CompareTo(bNum) : string.CompareOrdinal(aPart, bPart);
			if (cmp != 0)
			{
				return cmp;
			}
		}
		return 0;
	}

	private static List<MigrationStep> fetchMigrationProcesses()
	{
		var result = new List<MigrationStep>
		{
			new EncryptedPrefsMigration(),
			new CharacterPrefsMigration()
		};

		return result;
	}
}


class CharacterPrefsMigration : MigrationStep
{
	public string getIntroductionVersion()
	{
		return "0.4.4";
	}

	public void migrate()
	{
		// The knight starts unlocked
		PlayerPrefsStore.SetBool("PREF_CHARACTER_BOUGHT_" + HeroType.KNIGHT.ToString().ToUpper (), true);

		// An existing selection is kept; only a missing one is set to index 0.
		if (!PlayerPrefsStore.HasKey("PREF_CHARACTER_SELECTED"))
		{
			PlayerPrefsStore.SetInt("PREF_CHARACTER_SELECTED", 0);
		}
	}
}
