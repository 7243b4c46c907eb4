using System;

/// <summary>
/// Settings of one build: its type, identifiers and the servers it talks to. Both servers are
/// the local stand-in at http://127.0.0.1:PORT/, PORT from the RUNNER_SERVER_PORT environment
/// variable (8085 when unset); the social network's Graph API sits under "graph/" there. The
/// profiler sends its lines to this machine too, on RUNNER_PROFILER_PORT (5588 when unset).
/// </summary>
public class BuildInfo
{
	public enum VersionType
	{
		DEBUG,
		DEV,
		INTERNAL,
		PROD,
		RELEASE
	}

	public enum AndroidStoreTarget
	{
		GOOGLE_PLAY,
		AMAZON_APP_STORE
	}

	/// <summary>
	/// The settings the game runs with; a release build for Google Play unless replaced.
	/// </summary>
	public static BuildInfo Current = GetAppInfoFromVersionType(VersionType.RELEASE);

	public VersionType versionType;
	public int versionCode;
	public string versionString;
	public string bundleIdentifier;
	public string appName;
	public AndroidStoreTarget storeTarget;
	/// <summary>Back-office base URL, ending with "/".</summary>
	public string backOfficePrefix;
	/// <summary>Graph API base URL, ending with "/".</summary>
	public string graphApiPrefix;
	/// <summary>Google Play licence key for the purchase signature check: none is made here.</summary>
	public string googlePlayLicenseKey;
	public string facebookAppID;
	/// <summary>Where ProfilerStats sends its lines (raw TCP).</summary>
	public string profilerHost;
	public int profilerPort;

	/// <summary>The version text shown on the home screen, then its build index.</summary>
	public static string VersionNumber
	{
		get { return "v" + Current.versionString; }
	}

	public static string VersionIndex
	{
		get { return " (" + Current.versionCode + ")"; }
	}

	public static BuildInfo GetAppInfoFromVersionType(VersionType versionType)
	{
		string port = Environment.GetEnvironmentVariable("RUNNER_SERVER_PORT");
		string server = "http://127.0.0.1:" + (string.IsNullOrEmpty(port) ? "8085" : port) + "/";
		BuildInfo info = new BuildInfo();
		info.versionType = versionType;
		info.versionCode = 1;
		info.versionString = "1.0.0";
		info.bundleIdentifier = "com.example.runner";
		info.appName = versionType == VersionType.RELEASE ? "Runner" : "Runner " + versionType;
		info.storeTarget = AndroidStoreTarget.GOOGLE_PLAY;
		info.backOfficePrefix = server;
		info.graphApiPrefix = server + "graph/";
		info.googlePlayLicenseKey = string.Empty;
		info.facebookAppID = "0";
		string profilerPort = Environment.GetEnvironmentVariable("RUNNER_PROFILER_PORT");
		info.profilerHost = "127.0.0.1";
		info.profilerPort = string.IsNullOrEmpty(profilerPort) ? 5588 : int.Parse(profilerPort);
		return info;
	}
}
