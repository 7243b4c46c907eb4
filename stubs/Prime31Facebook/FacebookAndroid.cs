// Stand-in for Prime31's FacebookAndroid (not Prime31's code): the native session and dialogs, recorded.
using System.Collections.Generic;
using Prime31;

public enum FacebookSessionDefaultAudience
{
	None,
	OnlyMe,
	Friends,
	Everyone
}

/// <summary>
/// Every call is recorded in <see cref="calls"/>. Login signs in the device's account, named by RUNNER_SOCIAL_USER
/// ("Player" when unset), unless a token is already set: its name is the session's access token, which the social
/// network stand-in (stubs/BackOffice) knows the user by. The session opens (sessionOpenedEvent) with the asked
/// permissions on a later frame. A dialog stays open: nothing answers it.
/// </summary>
public static class FacebookAndroid
{
	public static readonly List<string> calls = new List<string>();

	private static readonly List<object> s_permissions = new List<object>();

	public static void init()
	{
		calls.Add("init");
	}

	public static void loginWithReadPermissions(string[] permissions)
	{
		calls.Add("loginWithReadPermissions " + string.Join(",", permissions));
		if (string.IsNullOrEmpty(Facebook.instance.accessToken))
		{
			Facebook.instance.accessToken = System.Environment.GetEnvironmentVariable("RUNNER_SOCIAL_USER") ?? "Player";
		}
		s_permissions.Clear();
		s_permissions.AddRange(permissions);
		FacebookManager.postSessionOpened();
	}

	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
	{
		calls.Add("reauthorizeWithPublishPermissions " + string.Join(",", permissions));
		if (isSessionValid())
		{
			s_permissions.AddRange(permissions);
		}
	}

	public static bool isSessionValid()
	{
		return !string.IsNullOrEmpty(Facebook.instance.accessToken);
	}

	public static List<object> getSessionPermissions()
	{
		return new List<object>(s_permissions);
	}

	public static void showDialog(string dialogType, Dictionary<string, string> parameters)
	{
		calls.Add(PluginHost.Describe("showDialog " + dialogType, parameters));
	}
}
