// Stand-in for Prime31's EtceteraAndroid (not Prime31's code): alerts, review prompt, composers, web view and local notifications, recorded.
using System.Collections.Generic;

/// <summary>
/// Every call is recorded in <see cref="calls"/> (the composers and the web view also write it to the log); scheduled notifications stay in <see cref="scheduledNotifications"/>
/// (id to "title|subtitle|extraData in N s") until cancelled. An alert waits until a test calls the test hook
/// <see cref="PressAlertButton"/>, which fires EtceteraAndroidManager.alertButtonClickedEvent.
/// </summary>
public static class EtceteraAndroid
{
	public static readonly List<string> calls = new List<string>();

	public static readonly SortedDictionary<int, string> scheduledNotifications = new SortedDictionary<int, string>();

	private static int s_lastNotificationId;
	private static string[] s_openAlertButtons;

	/// <summary>Test hook: presses a button of the open alert; false when no alert shows that button.</summary>
	public static bool PressAlertButton(string buttonText)
	{
		if (s_openAlertButtons == null || System.Array.IndexOf(s_openAlertButtons, buttonText) < 0)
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
		calls.Add("showAlert " + title + "|" + message + "|" + positiveButton + "|" + negativeButton);
		s_openAlertButtons = negativeButton == null ? new[] { positiveButton } : new[] { positiveButton, negativeButton };
	}

	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, string title, string message, bool isAmazonAppStore)
	{
		calls.Add("askForReview " + launchesUntilPrompt + " " + hoursUntilFirstPrompt + " " + title + "|" + message);
	}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		calls.Add("showEmailComposer " + toAddress + "|" + subject + "|" + text);
		UnityEngine.Debug.Log("EtceteraAndroid." + calls[calls.Count - 1]);
	}

	public static void showSMSComposer(string body)
	{
		calls.Add("showSMSComposer " + body);
		UnityEngine.Debug.Log("EtceteraAndroid." + calls[calls.Count - 1]);
	}

	public static void showWebView(string url)
	{
		calls.Add("showWebView " + url);
		UnityEngine.Debug.Log("EtceteraAndroid." + calls[calls.Count - 1]);
	}

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
	{
		int id = ++s_lastNotificationId;
		calls.Add("scheduleNotification " + id + " " + secondsFromNow + " " + title);
		scheduledNotifications[id] = title + "|" + subtitle + "|" + extraData + " in " + secondsFromNow + " s";
		return id;
	}

	public static void cancelNotification(int notificationId)
	{
		calls.Add("cancelNotification " + notificationId);
		scheduledNotifications.Remove(notificationId);
	}

	/// <summary>The app was not opened from a notification here, so nothing is received.</summary>
	public static void checkForNotifications()
	{
		calls.Add("checkForNotifications");
	}
}
