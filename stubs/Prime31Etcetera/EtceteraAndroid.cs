// Stand-in for Prime31's EtceteraAndroid (not Prime31's code): alerts, review prompt, composers, web view and local notifications, logged.
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

/// <summary>
/// Every call is recorded in <see cref="calls"/> and logged; scheduled notifications stay in <see cref="scheduledNotifications"/>
/// (id to "title|subtitle|extraData in N s") until cancelled. An alert waits until the device's user presses one of
/// its buttons (<see cref="PressAlertButton"/>: the start's `alert` command, or a test), which fires
/// EtceteraAndroidManager.alertButtonClickedEvent.
/// </summary>
public static class EtceteraAndroid
{
	public static readonly List<string> calls = new List<string>();

	public static readonly SortedDictionary<int, string> scheduledNotifications = new SortedDictionary<int, string>();

	private const string ReviewLaunchesKey = "EtceteraReviewLaunches", ReviewFirstLaunchKey = "EtceteraReviewFirstLaunch";

	private static int s_lastNotificationId;
	private static string[] s_openAlertButtons;

	private static void record(string call)
	{
		PluginHost.Record(calls, "EtceteraAndroid", call);
	}

	/// <summary>Host hook: the user presses a button of the open alert; false when no alert shows that button.</summary>
	public static bool PressAlertButton(string buttonText)
	{
		if (s_openAlertButtons == null || Array.IndexOf(s_openAlertButtons, buttonText) < 0)
		{
			return false;
		}
		s_openAlertButtons = null;
		EtceteraAndroidManager.fireAlertButtonClicked(buttonText);
		return true;
	}

	public static void showAlert(string title, string message, string positiveButton)
	{
		showAlert(title, message, positiveButton, null);
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		record("showAlert " + title + "|" + message + "|" + positiveButton + "|" + negativeButton);
		s_openAlertButtons = negativeButton == null ? new[] { positiveButton } : new[] { positiveButton, negativeButton };
	}

	/// <summary>
	/// Each call is a launch: the plug-in keeps the launch count and the first launch's time (Unix seconds) in the
	/// device's storage (PlayerPrefs "EtceteraReviewLaunches", "EtceteraReviewFirstLaunch") and shows its prompt
	/// once both the launches and the hours since the first are reached.
	/// </summary>
	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, string title, string message, bool isAmazonAppStore)
	{
		int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		int first = PlayerPrefs.GetInt(ReviewFirstLaunchKey, now), launches = PlayerPrefs.GetInt(ReviewLaunchesKey) + 1, hours = (now - first) / 3600;
		PlayerPrefs.SetInt(ReviewFirstLaunchKey, first);
		PlayerPrefs.SetInt(ReviewLaunchesKey, launches);
		record("askForReview " + launchesUntilPrompt + " " + hoursUntilFirstPrompt + " " + title + "|" + message + ": launch " + launches + ", " + hours + " h");
		if (launches >= launchesUntilPrompt && hours >= hoursUntilFirstPrompt)
		{
			record("review prompt " + title + "|" + message);
		}
	}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		record("showEmailComposer " + toAddress + "|" + subject + "|" + text);
	}

	public static void showSMSComposer(string body)
	{
		record("showSMSComposer " + body);
	}

	public static void showWebView(string url)
	{
		record("showWebView " + url);
	}

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
	{
		int id = ++s_lastNotificationId;
		scheduledNotifications[id] = title + "|" + subtitle + "|" + extraData + " in " + secondsFromNow + " s";
		record("scheduleNotification " + id + " " + scheduledNotifications[id]);
		return id;
	}

	public static void cancelNotification(int notificationId)
	{
		record("cancelNotification " + notificationId);
		scheduledNotifications.Remove(notificationId);
	}

	/// <summary>The app was not opened from a notification here, so nothing is received.</summary>
	public static void checkForNotifications()
	{
		record("checkForNotifications");
	}
}
