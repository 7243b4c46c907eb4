/*
 * Offers the same static calls as AndroidLocalNotifications, but every one does nothing, and
 * ScheduleNotification takes its delay as an int rather than a long.
 */
using System;
using UnityEngine;

internal class NoOpLocalNotifications
{
	public static void Init(System.Action<string> onNotificationReceived)
	{
	}

	public static void CheckForLocalNotifications()
	{
	}

	public static void AddNotificationsListeners()
	{
	}

	public static void RemoveNotificationsListeners()
	{
	}

	public static void CancelAllNotifications()
	{
	}

	public static void ScheduleNotification(int secondsFromNow, string text, string title, string action)
	{
	}
}
