/*
 * Saves and loads string, int, float and bool values under string keys, with existence checks and
 * deletion. Each load takes a caller-supplied default value, and hasKey can check whether a key is
 * stored.
 */
using System;

namespace brasatia.utils
{
	public interface UserPreferencesAccessor
	{
		void saveValue(String key, String value);
		
		void saveValue(String key, int value);
		void saveValue(String key, float value);
		void saveValue(String key, bool value);
		
		string loadString(String key, string defaultValue);
		
		int loadInt(String key, int defaultValue);
		float loadFloat(String key, float defaultValue);
		bool loadBool(String key, bool defaultValue);
		
		bool hasKey(String key);
		
		void deleteKey(String key);
	}
}
