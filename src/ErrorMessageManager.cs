/*
 * A singleton that hooks Unity's log callback in Awake and forwards logged errors and exceptions
 * to a server endpoint. It also maps numeric server error codes to localized text for the user.
 * Logged errors are rate-limited, and those whose stack trace mentions WebUtil are dropped. The
 * public Report methods add fields taken from server or Facebook results. Every report ends in the
 * three-argument SendErrorToBackOffice, which adds build, stack, data, OS and account fields and
 * posts to api/report/error.
 */
using System.Collections;
using brasatia.statistics.mission.common;
using UnityEngine;

public class ErrorMessageManager : SingletonMonoBehaviour<ErrorMessageManager>
{
	private const float ERROR_FREQUENCY_MIN_DELAY = 5;
	
	/// <summary>
	/// Starting at minus the delay means an error at time 0 already has a delta of 5 and is sent.
	/// </summary>
	float lastFrequencyLogTime = -ERROR_FREQUENCY_MIN_DELAY;
	
	public override void Awake ()
	{
		base.Awake ();
		Application.RegisterLogCallback(logCallback);
	}

	void logCallback(string condition, string stacktrace, LogType type)
	{
		if (type != LogType.Exception && type != LogType.Error)
			return;

		// Check frequency, and only dispatch report if the delta is high enough
		float now = Time.time;
		float delta = now-lastFrequencyLogTime;
		// The timestamp is updated before the threshold check, so suppressed errors also restart
		// the window. With errors at 10, 12 and 16, only the one at 10 is sent, because 12 and 16
		// each come within 5 seconds of the previous error.
		lastFrequencyLogTime = now;
		if (delta < ERROR_FREQUENCY_MIN_DELAY)
			return;

		// This filter runs after the rate check, so a dropped WebUtil error still restarts the
		// window.
		if (stacktrace.Contains("WebUtil"))
		{
			// Ignore these errors, as it's mainly due to lack of network availability 
			return;
		}

		SendErrorToBackOffice(condition, new Hashtable(), stacktrace);
	}
	
	/// <summary>
	/// Known codes map to fixed localization keys. For a Facebook code and outside release builds,
	/// the raw message is appended on a new line. Unknown codes show the raw message outside
	/// release builds and generic text in release builds.
	/// </summary>
	public static string getDisplayableErrorMessage(string errorMessage, int errorCode)
	{
		string displayableMessage;
		
		if (errorCode == 22)
		{
			displayableMessage = Localizer.Get("common.connect.server.over.quota");
		}
		else if (errorCode == 23)
		{
			displayableMessage = Localizer.Get("common.connect.server.maintenance");
		}
		else if (errorCode == 25)
		{
			displayableMessage = Localizer.Get("donjon.error.disabled");
		}
		else if (errorCode == 10 ||
			     errorCode == -6)
		{
			displayableMessage = Localizer.Get("common.relogFacebook");
		}
		else if (errorCode == 8 ||
				 errorCode == 9 ||
				 errorCode == 12 ||
				 errorCode == 11)
		{
			displayableMessage = Localizer.Get("common.facebook.error");
			if (BuildInfo.Current.versionType != BuildInfo.VersionType.RELEASE){
				displayableMessage+= "\n"+errorMessage;
			}
		}
		else if (errorCode == 16)
		{
			displayableMessage = Localizer.Get("donjon.error.challenge.already.exist");
		}
		else if (errorCode == -4)
		{
			displayableMessage = Localizer.Get("donjon.error.random.not.found");
		}
		else if (errorCode == 14)
		{
			displayableMessage = Localizer.Get("common.pirateVersion");
		}
		else if (errorCode == -5)
		{
			displayableMessage = Localizer.Get("common.error.occured");
		}		
		else
		{
			// This LogError also passes through logCallback, so an unknown code can itself be
			// reported, subject to the rate limit.
			Debug.LogError("Unknown error : " + errorMessage);				
			if (BuildInfo.Current.versionType != BuildInfo.VersionType.RELEASE)
			{
				displayableMessage = errorMessage;
			}
			else
			{
				displayableMessage = Localizer.Get("common.error");
			}
		}

		return displayableMessage;
	}

	public void ReportErrorToBackOffice(string iData)
	{
		SendErrorToBackOffice(iData, new Hashtable());
	}

    public void ReportErrorToBackOffice(string iData, JsonServerResult iServerResult)
    {
        Hashtable parameters = new Hashtable();
        if (iServerResult != null)
        {
            parameters.Add("requestErrorCode", iServerResult.ErrorCode);
            parameters.Add("requestErrorMessage", iServerResult.ErrorMessage);
            parameters.Add("requestOriginalURL", iServerResult.OriginalUrl);
        }

        SendErrorToBackOffice(iData, parameters);
    }

	public void ReportErrorToBackOffice(string iData, FacebookError iFacebookError)
	{
		Hashtable parameters = new Hashtable();
		if (iFacebookError != null)
		{
			parameters.Add("fbRequestErrorCode", iFacebookError.Code);
			parameters.Add("fbRequestErrorMessage", iFacebookError.Message);
			parameters.Add("fbRequestErrorType", iFacebookError.ErrorType);
		}
		
		SendErrorToBackOffice(iData, parameters);
	}

	public void ReportErrorToBackOffice(string iData, ServerResponse iFacebookResult)
	{
		Hashtable parameters = new Hashtable();
		if (iFacebookResult != null)
		{
			parameters.Add("fbRequestErrorCode", iFacebookResult.ErrorCode);
			parameters.Add("fbRequestErrorMessage", iFacebookResult.ErrorMessage);
			parameters.Add("fbRequestErrorType", iFacebookResult.ErrorType);
			parameters.Add("fbRequestOriginalURL", iFacebookResult.OriginalUrl);
		}
		
		SendErrorToBackOffice(iData, parameters);
    }

	private void SendErrorToBackOffice(string iData, Hashtable iParameters)
	{
		// The stack trace is captured here, so it includes the caller of the Report method.
		SendErrorToBackOffice(iData, iParameters, StackTraceUtility.ExtractStackTrace());
	}
	
	private void SendErrorToBackOffice(string iData, Hashtable iParameters, string stackTrace)
	{
		// Hashtable.Add throws on a duplicate key, so the incoming parameters must not already use
		// these names. The key is the version code followed by the bundle identifier minus its
		// first five characters.
		iParameters.Add("key", BuildInfo.Current.versionCode + BuildInfo.Current.bundleIdentifier.Substring(5));
		iParameters.Add("stackTrace", stackTrace);
		iParameters.Add("data", iData);
		iParameters.Add("os", PlatformModulesProvider.Current.getEcoSystemName());
        // Player ids are sent only when the player has a server account.
        if (GameManager.localPlayer.hasServerAccount())
        {
            // The player ids are added only for players with a server account, as the existing
            // note says.
            iParameters.Add("nid", GameManager.localPlayer.playerStatic.ServerId);
            iParameters.Add("fid", GameManager.localPlayer.playerStatic.Facebook.FacebookId);
        }

        // No response callback is given, so the outcome of the request is ignored.
        ServerRequest.DoServerRequest(this, "api/report/error", iParameters, null);
	}
}
