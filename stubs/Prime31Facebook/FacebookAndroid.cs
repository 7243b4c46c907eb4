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
/// Every call is recorded in <see cref="calls"/>. There is no account on this device unless a test signs one in
/// by setting Facebook.instance.accessToken first: login then opens the session (sessionOpenedEvent) with the
/// asked permissions, otherwise it fails (loginFailedEvent), both on a later frame. A dialog stays open: nothing
/// answers it.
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
			FacebookManager.postLoginFailed(new P31Error("no account signed in on this device"));
			return;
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
