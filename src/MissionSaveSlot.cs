/*
 * Implements SaveSession on top of PlayerPrefsStore, returning 0 for a missing int and null for a
 * missing string. close makes Unity write its PlayerPrefs to storage.
 */
using UnityEngine;
using brasatia.utils;

public class MissionSaveSlot : SaveSession
{
	#region SaveSession implementation
		
	public int getInt (string key)
	{
		return PlayerPrefsStore.GetInt(key, 0);
	}

	public void setInt (string key, int value)
	{
		PlayerPrefsStore.SetInt(key, value);		
	}

	public string getString (string key)
	{
		return PlayerPrefsStore.GetString(key, null);
	}

	public void setString (string key, string value)
	{
		PlayerPrefsStore.SetString(key, value);		
	}

	public void close ()
	{
		PlayerPrefs.Save();
	}
	
	#endregion
}
