/*
 * Static analytics entry points for sessions, debug switching, custom events, revenue and device
 * info; every method body is empty, so calls do nothing.
 */
using System.Collections.Generic;

public class AnalyticsTracker
{
	public static void StartSession()
	{
	}

	public static void StopSession()
	{
	}

	public static void InitSession()
	{
	}

	public static void EnableDebug()
	{
	}

	public static void DisableDebug()
	{
	}

	public static void LogCustomEvent(string eventName, Dictionary<string, string> optionalParams)
	{
	}

	public static void LogRevenue(int amount, Dictionary<string, string> optionalParams)
	{
	}

	public static void LogDeviceInfo(Dictionary<string, string> optionalParams)
	{
	}
}
