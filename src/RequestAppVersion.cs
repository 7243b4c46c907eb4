/*
 * Awake copies the inspector Facebook ID to the local player, sets build info for the chosen
 * version type, then loads local config. OnEnable saves the web-request printing flag and forces
 * it on, and OnDisable restores it, swallowing any exception.
 */
using UnityEngine;
using SimpleJSON;

public class RequestAppVersion: MonoBehaviour
{
	public BuildInfo.VersionType versionType;

	public string facebookID;
	
	void Awake()
	{
		GameManager.localPlayer.playerStatic.Facebook.FacebookId = facebookID;

		BuildInfo.Current = BuildInfo.GetAppInfoFromVersionType (versionType);
		LocalConfigLoader.TryLoadLocalConfig ();
	}

	bool bWasPrintWebRequest;

	void OnEnable()
	{
		bWasPrintWebRequest = DebugParameters.Instance.gameDebugParameters.printWebRequests;
		DebugParameters.Instance.gameDebugParameters.printWebRequests = true;
	}

	void OnDisable()
	{
		try
		{
			DebugParameters.Instance.gameDebugParameters.printWebRequests = bWasPrintWebRequest;
		}
		catch(System.Exception)
		{

		}
	}

}
