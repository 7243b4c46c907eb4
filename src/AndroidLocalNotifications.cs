/*
 * Schedules and cancels local notifications through the EtceteraAndroid plugin and keeps the ids
 * of scheduled ones in player prefs, so a later session can still cancel them. Init restores the
 * id list and stores the callback. Once AddNotificationsListeners has subscribed
 * OnNotificationReceived, that handler forwards each notification to the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

internal class AndroidLocalNotifications
{
	private const string PrefsKey = "AndroidScheduledNotifications";

	private static System.Action<string> s_onNotificationReceived;

	/// <summary>
	/// The ids are persisted as one ';'-joined string; for example, [3, 7] is stored as "3;7".
	/// </summary>
	private static List<int> s_notificationIds = new List<int>();

	public static void Init(System.Action<string> onNotificationReceived)
	{
		s_onNotificationReceived = onNotificationReceived;
		StringSplitter splitter = new StringSplitter(";");
		string storedIds = PlayerPrefsStore.GetString("AndroidScheduledNotifications", string.Empty);
		// An empty or absent pref leaves the empty list in place instead of being parsed.
		if (!string.IsNullOrEmpty(storedIds))
		{
			s_notificationIds = splitter.split<int>(storedIds, (string x) => int.Parse(x)).ToList<int>();
		}
	}

	public static void CheckForLocalNotifications()
	{
		EtceteraAndroid.checkForNotifications();
	}

	public static void AddNotificationsListeners()
	{
		EtceteraAndroidManager.notificationReceivedEvent += OnNotificationReceived;
	}

	public static void RemoveNotificationsListeners()
	{
		EtceteraAndroidManager.notificationReceivedEvent -= OnNotificationReceived;
	}

	public static void CancelAllNotifications()
	{
		foreach (int notificationId in s_notificationIds)
		{
			EtceteraAndroid.cancelNotification(notificationId);
		}
		s_notificationIds.Clear();
	}

	public static void ScheduleNotification(long secondsFromNow, string text, string title, string action)
	{
		int notificationId = EtceteraAndroid.scheduleNotification(secondsFromNow, title, text, title, action);
		s_notificationIds.Add(notificationId);
		// The list is saved right after each add, so the stored ids follow every schedule.
		saveNotificationIds();
	}

	private static void saveNotificationIds()
	{
		Joiner joiner = new Joiner(";");
		string storedIds = joiner.join<int>(s_notificationIds);
		PlayerPrefsStore.SetString("AndroidScheduledNotifications", storedIds);
		PlayerPrefs.Save();
	}

	private static void OnNotificationReceived(string id)
	{
		// Init must have run first, since the callback is invoked without a null check.
		s_onNotificationReceived.Invoke(id);
	}
}
