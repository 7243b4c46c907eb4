// Stand-in for Prime31's FacebookAndroid (not Prime31's code): no social network here, so no session opens; dialogs are recorded.
using System;
using System.Collections.Generic;
using System.Linq;
using Prime31;

public enum FacebookSessionDefaultAudience
{
	None,
	OnlyMe,
	Friends,
	Everyone
}

/// <summary>
/// Not logged in: login answers FacebookManager.loginFailedEvent. Each call is recorded in <see cref="calls"/>
/// ("showDialog feed name=... link=..."), so tests can check what the game asked for; a dialog answers
/// FacebookManager.dialogCompletedWithUrlEvent with a URL that carries its parameters.
/// </summary>
public static class FacebookAndroid
{
	public static readonly List<string> calls = new List<string>();

	public static void init()
	{
		calls.Add("init");
	}

	public static void login()
	{
		calls.Add("login");
		FacebookManager.postLoginFailed(new P31Error("login cancelled: no social network here"));
	}

	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
	{
		calls.Add("reauthorizeWithPublishPermissions " + string.Join(",", permissions) + " " + defaultAudience);
	}

	public static bool isSessionValid()
	{
		return false;
	}

	public static List<object> getSessionPermissions()
	{
		return new List<object>();
	}

	public static void showDialog(string dialogType, Dictionary<string, string> parameters)
	{
		calls.Add(PluginHost.Describe("showDialog " + dialogType, parameters));
		string query = parameters == null ? string.Empty : string.Join("&", parameters.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value ?? string.Empty)));
		FacebookManager.postDialogCompleted("fbconnect://success?" + query);
	}
}
