// Stand-in for the Kontagent analytics plug-in's KontagentBinding (not its code): no analytics service here; calls are recorded.
using System.Collections.Generic;
using Prime31;

public static class KontagentBinding
{
	/// <summary>Each call as "name key=value ...": custom events under their own name, then "revenue", "deviceInformation", "startSession", "stopSession".</summary>
	public static readonly List<string> events = new List<string>();

	public static bool debug;

	public static void enableDebug()
	{
		debug = true;
	}

	public static void disableDebug()
	{
		debug = false;
	}

	public static void startSession(string apiKey, bool testMode, string senderId, bool sendApplicationAdded, string referrerEventType, string referrerSubtype, string customId, string fbAppId)
	{
		events.Add(PluginHost.Describe("startSession", new Dictionary<string, string> { { "apiKey", apiKey }, { "testMode", testMode.ToString() }, { "customId", customId }, { "fbAppId", fbAppId } }));
	}

	public static void stopSession()
	{
		events.Add("stopSession");
	}

	public static void customEvent(string eventName, Dictionary<string, string> optionalParams)
	{
		events.Add(PluginHost.Describe(eventName, optionalParams));
	}

	public static void revenueTracking(int value, Dictionary<string, string> optionalParams)
	{
		events.Add(PluginHost.Describe("revenue value=" + value, optionalParams));
	}

	public static void sendDeviceInformation(Dictionary<string, string> optionalParams)
	{
		events.Add(PluginHost.Describe("deviceInformation", optionalParams));
	}
}
