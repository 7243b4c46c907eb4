using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's calls to the social network: the session, permissions and dialogs go to the plug-in
/// (FacebookAndroid, answering through FacebookManager's events), the app token and the player's
/// profile are Graph API requests.
/// </summary>
public static class FacebookDialogs
{
	private static readonly string[] READ_PERMISSIONS = new string[] { "user_birthday" };

	private static readonly string[] WRITE_PERMISSIONS = new string[] { "publish_actions" };

	public static void Init()
	{
		FacebookAndroid.init();
	}

	/// <summary>
	/// Opens a session: FacebookManager.sessionOpenedEvent or loginFailedEvent follows.
	/// </summary>
	public static void Login()
	{
		FacebookAndroid.loginWithReadPermissions(READ_PERMISSIONS);
	}

	public static bool IsSessionValid()
	{
		return FacebookAndroid.isSessionValid();
	}

	public static bool HasUserAllowedPermission(string iPermission)
	{
		return FacebookAndroid.getSessionPermissions().Contains(iPermission);
	}

	/// <summary>
	/// Asks for publish_actions (scores, open graph), for the player's friends to see.
	/// </summary>
	public static void ReauthorizeWithWritePermissions()
	{
		FacebookAndroid.reauthorizeWithPublishPermissions(WRITE_PERMISSIONS, FacebookSessionDefaultAudience.Friends);
	}

	/// <summary>
	/// The iOS 6 system account is never used on Android.
	/// </summary>
	public static bool IsUsingNativeFacebookiOS6()
	{
		return false;
	}

	public static void ShowDialog(string iDialog, Dictionary<string, string> iParameters)
	{
		FacebookAndroid.showDialog(iDialog, iParameters);
	}

	/// <summary>
	/// The app access token, answered as text "access_token=..." (or a JSON error).
	/// </summary>
	public static void GetFreshAppAccessToken(MonoBehaviour iExecutor, Action<string, string, bool> iCallback)
	{
		Hashtable parameters = new Hashtable();
		parameters.Add("client_id", BuildInfo.Current.facebookAppID);
		parameters.Add("grant_type", "client_credentials");
		ServerRequest.DoRequest(iExecutor, "GET", BuildInfo.Current.graphApiPrefix + "oauth/access_token", parameters, iCallback);
	}

	/// <summary>
	/// The session user's own profile (FacebookMe reads id, names, birthday, gender).
	/// </summary>
	public static void GetFacebookUserInformation(MonoBehaviour iExecutor, Action<ServerResponse> iCallback)
	{
		Hashtable parameters = new Hashtable();
		parameters.Add("access_token", Facebook.instance.accessToken);
		parameters.Add("fields", "id,first_name,last_name,birthday,gender");
		ServerRequest.DoFacebookRequest(iExecutor, "me", parameters, iCallback);
	}
}
