/*
 * Reads the player's server id from a reply shaped as data, then profile, then nid. It walks each
 * level and turns the id into text with ToString, so a numeric id is accepted too.
 */
using System.Collections.Generic;

public class ProfileResponse
{
	public string ProfileId;

	public ProfileResponse()
	{
	}

	/// <summary>
	/// A null dictionary or one without "data" gives an empty profile, whose ProfileId is null.
	/// </summary>
	public static ProfileResponse Parse(Dictionary<string, object> iDictionary)
	{
		ProfileResponse profile = new ProfileResponse();
		if (iDictionary == null)
		{
			return profile;
		}
		if (iDictionary.ContainsKey("data"))
		{
			Dictionary<string, object> dataDictionary = (Dictionary<string, object>)iDictionary["data"];
			// A "data" key whose value is null is treated like a missing one.
			if (dataDictionary != null)
			{
				SetDataData(profile, dataDictionary);
			}
		}
		return profile;
	}

	private static void SetDataData(ProfileResponse profile, Dictionary<string, object> dataDictionary)
	{
		foreach (KeyValuePair<string, object> item in dataDictionary)
		{
			if (item.Key.Equals("profile"))
			{
				SetProfileData(profile, item);
			}
		}
	}

	private static void SetProfileData(ProfileResponse profile, KeyValuePair<string, object> dataEntry)
	{
		// The "profile" value must be a dictionary, and only its "nid" key is read.
		Dictionary<string, object> dictionary = (Dictionary<string, object>)dataEntry.Value;
		foreach (KeyValuePair<string, object> item in dictionary)
		{
			if (item.Key.Equals("nid"))
			{
				profile.ProfileId = item.Value.ToString();
			}
		}
	}
}
