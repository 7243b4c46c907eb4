/*
 * Holds one social profile's id and names, with display helpers and a parser that turns a decoded
 * "data" list into profiles sorted by last name. The constructor starts all three strings empty,
 * so the helpers see null only if a setter or the parser stores one.
 */
using System.Collections.Generic;

public class FacebookProfile
{
	private string mFacebookID;

	private string mFirstName;

	private string mLastName;

	public string FacebookId
	{
		get
		{
			return mFacebookID;
		}
		set
		{
			mFacebookID = value;
		}
	}

	public string FirstName
	{
		get
		{
			return mFirstName;
		}
		set
		{
			mFirstName = value;
		}
	}

	public string LastName
	{
		get
		{
			return mLastName;
		}
		set
		{
			mLastName = value;
		}
	}

	public string GetFullName()
	{
		return FirstName + " " + LastName;
	}

	public string GetDisplayName()
	{
		if (string.IsNullOrEmpty(LastName))
		{
			return FirstName;
		}
		// Only the last name's first letter is kept: "Ana" and "Silva" give "Ana S.".
		return FirstName + " " + LastName.Substring(0, 1).ToUpper() + ".";
	}

	public string PictureUrl
	{
		get
		{
			// An empty id gives null instead of a link.
			if (string.IsNullOrEmpty(FacebookId))
			{
				return null;
			}
			return BuildInfo.Current.graphApiPrefix + FacebookId + "/picture?width=90&height=90";
		}
	}

	public FacebookProfile()
	{
		FacebookId = string.Empty;
		FirstName = string.Empty;
		LastName = string.Empty;
	}

	public static List<FacebookProfile> ParseList(Dictionary<string, object> iDictionary)
	{
		List<FacebookProfile> list = new List<FacebookProfile>();
		if (iDictionary == null)
		{
			return list;
		}
		if (iDictionary.ContainsKey("data"))
		{
			List<object> friends = (List<object>)iDictionary["data"];
			foreach (object friend in friends)
			{
				FacebookProfile profile = new FacebookProfile();
				Dictionary<string, object> friendDictionary = (Dictionary<string, object>)friend;
				foreach (KeyValuePair<string, object> friendEntry in friendDictionary)
				{
					if (friendEntry.Key.Equals("id"))
					{
						// The id goes through ToString, so a numeric JSON value becomes text;
						// names are cast and must already be strings.
						profile.FacebookId = friendEntry.Value.ToString();
					}
					else if (friendEntry.Key.Equals("first_name"))
					{
						profile.FirstName = (string)friendEntry.Value;
					}
					else if (friendEntry.Key.Equals("last_name"))
					{
						profile.LastName = (string)friendEntry.Value;
					}
				}
				list.Add(profile);
			}
			// Ties on last name keep no set order, as List.Sort is not stable.
			list.Sort(CompareFullName);
		}
		return list;
	}

	private static int CompareFullName(FacebookProfile f1, FacebookProfile f2)
	{
		return f1.LastName.CompareTo(f2.LastName);
	}

	public override string ToString()
	{
		return string.Format("[FacebookProfile: facebookID={0}, firstName={1}, lastName={2}, pictureURL={3}]", FacebookId, FirstName, LastName, PictureUrl);
	}
}
