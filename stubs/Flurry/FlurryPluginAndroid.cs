// Stand-in for the FlurryPluginAndroid analytics binding (not its code): no analytics service here; events are logged.
using System.Collections.Generic;
using Prime31;

public static class FlurryPluginAndroid
{
	/// <summary>Each logged event as "eventId key=value ...", with " (timed)" for a timed event; "startSession" for a session.</summary>
	public static readonly List<string> events = new List<string>();

	public static void startSession()
	{
		PluginHost.Record(events, "Flurry", "startSession");
	}

	public static void logEvent(string eventId, bool timed)
	{
		logEvent(eventId, null, timed);
	}

	public static void logEvent(string eventId, Dictionary<string, string> parameters, bool timed)
	{
		PluginHost.Record(events, "Flurry", PluginHost.Describe(eventId, parameters) + (timed ? " (timed)" : string.Empty));
	}
}
