// Stand-in for the Kontagent analytics plug-in's KontagentBinding (not its code): no analytics service here; calls are logged.
using System.Collections.Generic;
using Prime31;

public static class KontagentBinding
{
	/// <summary>Each call as "name key=value ...": custom events under their own name, then "revenue", "deviceInformation", "startSession", "stopSession", "enableDebug", "disableDebug".</summary>
	public static readonly List<string> events = new List<string>();

	private static void record(string call)
	{
		PluginHost.Record(events, "Kontagent", call);
	}

	public static void enableDebug()
	{
		record("enableDebug");
	}

	public static void disableDebug()
	{
		record("disableDebug");
	}

	public static void startSession(string apiKey, bool testMode, string senderId, bool sendApplicationAdded, string referrerEventType, string referrerSubtype, string customId, string fbAppId)
	{
		record(PluginHost.Describe("startSession", new Dictionary<string, string> { { "apiKey", apiKey }, { "testMode", testMode.ToString() }, { "customId", customId }, { "fbAppId", fbAppId } }));
	}

	public static void stopSession()
	{
		record("stopSession");
	}

	public static void customEvent(string eventName, Dictionary<string, string> optionalParams)
	{
		record(PluginHost.Describe(eventName, optionalParams));
	}

	public static void revenueTracking(int value, Dictionary<string, string> optionalParams)
	{
		record(PluginHost.Describe("revenue value=" + value, optionalParams));
	}

	public static void sendDeviceInformation(Dictionary<string, string> optionalParams)
	{
		record(PluginHost.Describe("deviceInformation", optionalParams));
	}
}
