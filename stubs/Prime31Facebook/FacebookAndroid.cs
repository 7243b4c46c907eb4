// Stand-in for Prime31's FacebookAndroid (not Prime31's code): the native session and dialogs, recorded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Prime31;
using UnityEngine;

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
/// permissions on a later frame. The session (token and permissions) is kept in the device's prefs, as the SDK keeps
/// it, and init opens it again at the next launch. A dialog does what the user confirms at once: it sends the
/// request (apprequests) or the post (feed) to the network's Graph API on this machine (RUNNER_SERVER_PORT, 8085
/// when unset) and answers on a later frame with the completion URL, or fails with the network's error.
/// </summary>
public static class FacebookAndroid
{
	public static readonly List<string> calls = new List<string>();

	private const string TOKEN_KEY = "FacebookAndroid.accessToken", PERMISSIONS_KEY = "FacebookAndroid.permissions";

	private static readonly List<object> s_permissions = new List<object>();

	private static readonly HttpClient s_client = new HttpClient();

	public static void init()
	{
		calls.Add("init");
		if (PlayerPrefs.HasKey(TOKEN_KEY))
		{
			Facebook.instance.accessToken = PlayerPrefs.GetString(TOKEN_KEY);
		}
		s_permissions.Clear();
		s_permissions.AddRange(PlayerPrefs.GetString(PERMISSIONS_KEY).Split(',', StringSplitOptions.RemoveEmptyEntries));
	}

	private static void saveSession()
	{
		PlayerPrefs.SetString(TOKEN_KEY, Facebook.instance.accessToken);
		PlayerPrefs.SetString(PERMISSIONS_KEY, string.Join(",", s_permissions));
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
		saveSession();
		FacebookManager.postSessionOpened();
	}

	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
	{
		calls.Add("reauthorizeWithPublishPermissions " + string.Join(",", permissions));
		if (isSessionValid())
		{
			s_permissions.AddRange(permissions);
			saveSession();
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
		Debug.Log("Facebook dialog: " + calls[calls.Count - 1]);
		string to;
		string path = dialogType == "apprequests" ? "me/apprequests" : (parameters.TryGetValue("to", out to) ? to : "me") + "/feed";
		Dictionary<string, string> form = new Dictionary<string, string>(parameters);
		form["access_token"] = Facebook.instance.accessToken ?? "";
		string port = Environment.GetEnvironmentVariable("RUNNER_SERVER_PORT");
		string body;
		bool sent;
		try
		{
			HttpResponseMessage reply = s_client.Send(new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1:" + (string.IsNullOrEmpty(port) ? "8085" : port) + "/graph/" + path) { Content = new FormUrlEncodedContent(form) });
			body = new StreamReader(reply.Content.ReadAsStream()).ReadToEnd();
			sent = reply.IsSuccessStatusCode;
		}
		catch (HttpRequestException e)
		{
			body = e.Message;
			sent = false;
		}
		Dictionary<string, object> answer = Json.jsonDecode(body) as Dictionary<string, object>;
		if (!sent || answer == null)
		{
			FacebookManager.postDialogFailed(new P31Error(body));
			return;
		}
		// The URL the network's dialog ends on: the request id and its recipients, or the post id.
		string url = "fbconnect://success?";
		if (answer.ContainsKey("id"))
		{
			url += "post_id=" + answer["id"];
		}
		else
		{
			url += "request=" + answer["request"];
			List<object> recipients = (List<object>)answer["to"];
			for (int i = 0; i < recipients.Count; i++)
			{
				url += "&to%5B" + i + "%5D=" + recipients[i];
			}
		}
		FacebookManager.postDialogCompleted(url);
	}
}
