/*
 * Collects the local player's social sign-in token, names, id, score, highscore and level into one
 * form and posts it to the account-creation URL as a coroutine on the given MonoBehaviour. When a
 * registration id exists, device details are added to the form. The listener's showLoading runs
 * before the request is sent. The reply comes back to onAccountCreationResult. On failure it tells
 * the listener and reports the error. On success it stores the server id, applies the first-link
 * reward, tells the listener and dispatches an analytics event.
 */
using System.Collections;
using brasatia.analytics;
using UnityEngine;

public class AccountCreator
{
	public interface GameServerAccountCreatorListener
	{
		void showLoading();

		void onServerAccountCreationFailed(string message, int errorCode);

		void onServerAccountCreated(JsonServerResult iServerResult);
	}

	private MonoBehaviour coroutineExecutor;

	private string accountCreationURL;

	private GameServerAccountCreatorListener gameServerListener;

	public AccountCreator(MonoBehaviour executor, string accountCreationURL, GameServerAccountCreatorListener listener)
	{
		coroutineExecutor = executor;
		this.accountCreationURL = accountCreationURL;
		gameServerListener = listener;
	}

	public void CreateAccount()
	{
		gameServerListener.showLoading();
		Hashtable hashtable = new Hashtable();
		hashtable.Add("f_accesstoken", Facebook.instance.accessToken);
		hashtable.Add("first_name", GameManager.localPlayer.playerStatic.Facebook.FirstName);
		hashtable.Add("last_name", GameManager.localPlayer.playerStatic.Facebook.LastName);
		hashtable.Add("fid", GameManager.localPlayer.playerStatic.Facebook.FacebookId);
		hashtable.Add("score", GameManager.localPlayer.playerStat.Score);
		hashtable.Add("highscore", GameManager.localPlayer.playerStat.Highscore);
		hashtable.Add("level", GameManager.localPlayer.playerStat.Level);
		// All four device fields depend on the registration id. With an empty id none of them is
		// sent, not even country or language.
		if (!string.IsNullOrEmpty(PluginsManager.RegistrationId))
		{
			hashtable.Add("devicetoken", PluginsManager.RegistrationId);
			hashtable.Add("os", PlatformModulesProvider.Current.getEcoSystemName());
			hashtable.Add("country", DialogUtility.GetCurrentCountryIsoCode().ToLower());
			hashtable.Add("language", Localizer.GetDeviceLanguage().ToLower());
		}
		// The upper-cased bundle identifier and the version code are joined with no separator, so
		// bundle "com.x" with code 12 gives "COM.X12".
		hashtable.Add("key", BuildInfo.Current.bundleIdentifier.ToUpper() + BuildInfo.Current.versionCode);
		ServerRequest.DoServerRequest(coroutineExecutor, accountCreationURL, hashtable, onAccountCreationResult);
	}

	private void onAccountCreationResult(JsonServerResult iServerResult)
	{
		if (iServerResult.HasError)
		{
			gameServerListener.onServerAccountCreationFailed(iServerResult.ErrorMessage, iServerResult.ErrorCode);
			ErrorMessageManager.Instance.ReportErrorToBackOffice("request failed", iServerResult);
			Debug.LogError("Request failed : " + iServerResult);
		}
		else
		{
			// This runs before the listener callback and the analytics event below, so both come
			// after this reply's id has been handed to the local player.
			SetPlayerBrasaTiaUIDFromResult(iServerResult);
			// The social sign-in's first server account pays the connection reward (once: Player keeps it in a pref).
			GameManager.localPlayer.applyFirstFacebookLinkReward();
			gameServerListener.onServerAccountCreated(iServerResult);
			ApplicationAnalyticsEventDispatcher.Instance.dispatchEvent(ApplicationAnalyticsEvent.LOGGED_ON_GAME_SERVER, GameManager.localPlayer.playerStatic.ServerId);
		}
	}

	private void SetPlayerBrasaTiaUIDFromResult(JsonServerResult iServerResult)
	{
		// A reply without "data" gives no id, and the player's id is left as it was.
		ProfileResponse profile = ProfileResponse.Parse(iServerResult.RawJson);
		GameManager.localPlayer.setLocalPlayerServerIDFromResult(profile.ProfileId);
	}
}
