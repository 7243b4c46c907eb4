/*
 * Runs sign-in as a chain of steps, and Login re-enters after each one succeeds: open the social
 * session, fetch an app access token, then fetch the player's public profile. isFBLoginRetrying
 * stays false until a session opens, so the first Login always opens one. Later calls skip to the
 * first missing piece. Every step shows loading, and a failure ends the chain through
 * onFBLoginCancelled or onFBLoginError. Once token and profile are present, Login dispatches the
 * logged-on event and calls onLoggedInFB.
 */
using brasatia.analytics;
using System;
using UnityEngine;

public class FacebookLoginFlow
{
	private MonoBehaviour coroutineExecutor;

	private FBLoggerListener loginListener;

	private bool isFBLoginRetrying;

	public FacebookLoginFlow(MonoBehaviour executor, FBLoggerListener listener)
	{
		coroutineExecutor = executor;
		loginListener = listener;
	}

	/// <summary>
	/// Needs both the stored app token and a linked account on the local player; the session itself
	/// is not checked.
	/// </summary>
	public bool IsLoggedIn()
	{
		return !string.IsNullOrEmpty(Facebook.instance.appAccessToken) && GameManager.localPlayer.hasFacebookAccount();
	}

	public void Login()
	{
		if (!isFBLoginRetrying)
		{
			loginToFacebook();
		}
		else if (string.IsNullOrEmpty(Facebook.instance.appAccessToken))
		{
			requestAccessToken();
		}
		else if (!GameManager.localPlayer.hasFacebookAccount())
		{
			requestLocalPlayerPublicFacebookInformation();
		}
		else
		{
			ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.LOGGED_ON_FACEBOOK, null);
			loginListener.onLoggedInFB();
		}
	}

	private void loginToFacebook()
	{
		loginListener.showLoading();
		// Whichever of the two events fires first removes both handlers before going on.
		FacebookManager.sessionOpenedEvent += onSessionOpen;
		FacebookManager.loginFailedEvent += onSessionOpenFailed;
		FacebookDialogs.Login();
	}

	private void onSessionOpenFailed(Prime31.P31Error message)
	{
		removeFacebookLoginEventsListeners();
		loginListener.onFBLoginCancelled();
	}

	private void onSessionOpen()
	{
		removeFacebookLoginEventsListeners();
		// Setting the flag before re-entering Login makes it check token and profile instead of
		// opening another session.
		isFBLoginRetrying = true;
		Login();
	}

	private void removeFacebookLoginEventsListeners()
	{
		FacebookManager.sessionOpenedEvent -= onSessionOpen;
		FacebookManager.loginFailedEvent -= onSessionOpenFailed;
	}

	private void requestAccessToken()
	{
		loginListener.showLoading();
		FacebookDialogs.GetFreshAppAccessToken(coroutineExecutor, onRequestAccessToken);
	}

	private void onRequestAccessToken(string iOriginalURL, string iResult, bool iSuccess)
	{
		if (!iSuccess)
		{
			loginListener.onFBLoginError(iResult);
			ErrorMessageManager.Instance.ReportErrorToBackOffice("request to get acces token failed: " + iResult + " - url: " + iOriginalURL);
			return;
		}
		// A successful reply is either a plain "access_token=" string, which has every occurrence
		// of that text removed and is kept in memory and in prefs, or anything else, which is read
		// as an error body.
		if (!string.IsNullOrEmpty(iResult) && iResult.StartsWith("access_token="))
		{
			Facebook.instance.appAccessToken = iResult.Replace("access_token=", string.Empty);
			PlayerPrefsStore.SetString("PREF_FB_APP_ACCESS_TOKEN", Facebook.instance.appAccessToken);
			Login();
			return;
		}
		// When the body does not parse as an error, the raw reply and URL go into the message
		// instead.
		FacebookError facebookError = FacebookError.FromJson(iResult);
		if (facebookError != null)
		{
			loginListener.onFBLoginError(facebookError.Message);
			ErrorMessageManager.Instance.ReportErrorToBackOffice("Error getting app access token", facebookError);
		}
		else
		{
			loginListener.onFBLoginError("Error getting app access token: " + iResult);
			ErrorMessageManager.Instance.ReportErrorToBackOffice("Error getting app access token: " + iResult + " - url: " + iOriginalURL);
		}
	}

	private void requestLocalPlayerPublicFacebookInformation()
	{
		loginListener.showLoading();
		FacebookDialogs.GetFacebookUserInformation(coroutineExecutor, onRequestLocalPlayerPublicFacebookInformation);
	}

	private void onRequestLocalPlayerPublicFacebookInformation(ServerResponse iServerResult)
	{
		if (iServerResult.IsError)
		{
			loginListener.onFBLoginError(iServerResult.ErrorMessage);
			ErrorMessageManager.Instance.ReportErrorToBackOffice("request failed", iServerResult);
			return;
		}
		FacebookMe facebookMe = FacebookMe.Parse(iServerResult.DecodedJson);
		GameManager.localPlayer.setLocalPlayerFromFacebookMe(facebookMe);
		// setLocalPlayerFromFacebookMe may leave the player unconnected, for example with no id, so the flow
		// stops here instead of looping.
		if (!GameManager.localPlayer.hasFacebookAccount())
		{
			loginListener.onFBLoginError("Error getting Facebook ID");
		}
		else
		{
			FacebookDialogs.ReauthorizeWithWritePermissions();
			Login();
		}
	}
}
