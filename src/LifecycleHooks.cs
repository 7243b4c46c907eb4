using System.Collections.Generic;

#if UNITY_ANDROID
public static class LifecycleHooks
{
	public static void EnableDebug()
	{
		KontagentBinding.enableDebug();
	}

	public static void DisableDebug()
	{
		KontagentBinding.disableDebug();
	}

	public static void Initialize()
	{
		if (BuildInfo.Current.versionType == BuildInfo.VersionType.PROD)
		{
			EnableDebug();
		}
		else
		{
			DisableDebug();
		}

		SendDeviceInfo();
		StartSession();
	}

	public static void StopSession()
	{
		KontagentBinding.stopSession();
	}

	public static void OnApplicationPause()
	{
		StopSession();
	}

	public static void OnApplicationResume()
	{
		StartSession();
	}

	public static void StartSession()
	{
		string kontagentApiKey = PlatformModulesProvider.Current.getKontagentApiKey();

		KontagentBinding.startSession(kontagentApiKey, ((BuildInfo.Current.versionType == BuildInfo.VersionType.DEV) ? true : false) , null, true, null, null, (GameManager.localPlayer.hasServerAccount()) ? GameManager.localPlayer.playerStatic.ServerId : null, BuildInfo.Current.facebookAppID);
	}

	public static void LogCustomEvent(string eventName, Dictionary<string, string> optionalParams)
	{
		KontagentBinding.customEvent(eventName, optionalParams);
	}

	public static void LogRevenue(int amount)
	{
		KontagentBinding.revenueTracking(amount, null);
	}

	static void SendDeviceInfo()
	{
		if (!PlayerPrefsStore.GetBool("PREF_HAS_SENT_KONTAGENT_DEVICE_INFO", false))
		{
			Dictionary<string, string> optionalParams = new Dictionary<string, string>();

			if (GameManager.localPlayer.hasServerAccount())
			{
				optionalParams.Add ("nid", GameManager.localPlayer.playerStatic.ServerId);
			}
					
			if (GameManager.localPlayer.hasFacebookAccount())
			{
				optionalParams.Add ("fid", GameManager.localPlayer.playerStatic.Facebook.FacebookId);
			}
					
			optionalParams.Add("v_maj", BuildInfo.Current.versionString);
			
			KontagentBinding.sendDeviceInformation(optionalParams);
			
			PlayerPrefsStore.SetBool ("PREF_HAS_SENT_KONTAGENT_DEVICE_INFO", true);
		}
	}
}
#endif
