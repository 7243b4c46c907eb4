/*
 * Schedules Android local notifications: come-back reminders at fixed days and hours, a
 * tournament-end notice and a reminder on the coming Thursday. Init registers the receive
 * callback, checks for pending notifications and then schedules. Each call to
 * ScheduleLocalNotifications cancels all existing notifications first, so repeated calls replace
 * the set instead of adding to it. Message texts come from Localizer, and the app name from
 * BuildInfo is passed with each one.
 */
using System;

public static class LocalNotifications
{
	private const string leaderboardOutstripKey = "leaderboard_outstrip";

	private const string leaderboardNewFriendKey = "leaderboard_new_friend";

	private const string donjonChallengeNewKey = "donjon_challenge_new";

	private const string donjonChallengeReplyKey = "donjon_challenge_reply";

	private const string promoMarketingKey = "promo_marketing";

	private const string donjonChallengeNudgeKey = "donjon_challenge_nudge";

	public const string GiftReceivedKey = "gift_received";

	private const string COMEBACK_3DAYS = "notification.local.comeback3days";

	private const string COMEBACK_6DAYS = "notification.local.comeback6days";

	private const string COMEBACK_9DAYS = "notification.local.comeback9days";

	public const string ComeBack15DaysKey = "notification.local.comeback15days";

	public const string ComeBack30DaysKey = "notification.local.comeback30days";

	private const string TOURNAMENT_OVER = "notification.local.tournament.end";

	private const string TOURNAMENT_REMINDER = "notification.local.tournament.reminder";

	public static void Init()
	{
		AndroidLocalNotifications.Init(new Action<string>(LocalNotifications.OnNotificationReceived));
		AndroidLocalNotifications.CheckForLocalNotifications();
		LocalNotifications.ScheduleLocalNotifications();
	}

	public static void AddNotificationsListeners()
	{
		AndroidLocalNotifications.AddNotificationsListeners();
	}

	public static void RemoveNotificationsListeners()
	{
		AndroidLocalNotifications.RemoveNotificationsListeners();
	}

	public static void ScheduleLocalNotifications()
	{
		// Cancelling first stops scheduling at both Init and app quit from leaving duplicate
		// notifications.
		AndroidLocalNotifications.CancelAllNotifications();
		LocalNotifications.ScheduleComeBackLocalNotifications();
		LocalNotifications.ScheduleTournamentLocalNotifications();
	}

	private static void ScheduleComeBackLocalNotifications()
	{
		// Each delay runs from now to the given hour on the date that many days ahead, here day 3
		// at 10:00.
		AndroidLocalNotifications.ScheduleNotification(LocalNotifications.GetSecondsInFutureDays(3, 10), Localizer.Get("notification.local.comeback3days", new object[0]), BuildInfo.Current.appName, string.Empty);
		AndroidLocalNotifications.ScheduleNotification(LocalNotifications.GetSecondsInFutureDays(6, 18), Localizer.Get("notification.local.comeback6days", new object[0]), BuildInfo.Current.appName, string.Empty);
		AndroidLocalNotifications.ScheduleNotification(LocalNotifications.GetSecondsInFutureDays(9, 9), Localizer.Get("notification.local.comeback9days", new object[0]), BuildInfo.Current.appName, string.Empty);
		AndroidLocalNotifications.ScheduleNotification(LocalNotifications.GetSecondsInFutureDays(15, 19), Localizer.Get("notification.local.comeback15days", new object[0]), BuildInfo.Current.appName, string.Empty);
		AndroidLocalNotifications.ScheduleNotification(LocalNotifications.GetSecondsInFutureDays(30, 20), Localizer.Get("notification.local.comeback30days", new object[0]), BuildInfo.Current.appName, string.Empty);
	}

	private static void ScheduleTournamentLocalNotifications()
	{
		// The time left as of the last fetch, less the time since.
		int ticks = SingletonMonoBehaviour<LeaderboardManager>.Instance.timeLeft - (DiagnosticsHelper.ConvertToTimestamp(DateTime.Now) - PlayerPrefsStore.GetInt(PrefKeys.PREF_LAST_TOURNAMENT_TIME_DATE, 0));
		// Once the tournament is judged over, nothing is scheduled here, not even the Thursday
		// reminder.
		if (ticks <= 0)
		{
			return;
		}
		// The end notice fires 120 seconds after the computed end.
		ticks = ticks + 120;
		AndroidLocalNotifications.ScheduleNotification(ticks, Localizer.Get("notification.local.tournament.end", new object[0]), BuildInfo.Current.appName, string.Empty);
		// Starts from 10:00 today. On a Thursday already past 10:00 it moves one day ahead, then
		// walks forward to a Thursday. Example: Thursday 11:00 moves to Friday and then steps to
		// the next Thursday, seven days on. Thursday 09:00 stays today at 10:00.
		DateTime dateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 10, 0, 0);
		if (DateTime.Now.DayOfWeek == DayOfWeek.Thursday && DateTime.Now > dateTime)
		{
			dateTime = dateTime.AddDays(1);
		}
		while (dateTime.DayOfWeek != DayOfWeek.Thursday)
		{
			dateTime = dateTime.AddDays(1);
		}
		// Seconds until that Thursday at 10:00. It is positive because a Thursday past 10:00 was
		// already moved forward.
		ticks = (int)(dateTime - DateTime.Now).TotalSeconds;
		AndroidLocalNotifications.ScheduleNotification(ticks, Localizer.Get("notification.local.tournament.reminder", new object[0]), BuildInfo.Current.appName, string.Empty);
	}

	/// <summary>
	/// Returns the seconds from now to iHourTrigger:00 on the date iAddDays ahead. Called on Monday
	/// at 15:00 with 3 and 10, the target is Thursday 10:00, which gives 67 hours, or 241200
	/// seconds.
	/// </summary>
	private static int GetSecondsInFutureDays(int iAddDays, int iHourTrigger)
	{
		DateTime dateTime = DateTime.Now.AddDays((double)iAddDays);
		DateTime dateTime1 = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, iHourTrigger, 0, 0, 0);
		return (int)(dateTime1 - DateTime.Now).TotalSeconds;
	}

	/// <summary>
	/// The callback passed to AndroidLocalNotifications.Init ignores the id it receives.
	/// </summary>
	private static void OnNotificationReceived(string id)
	{
	}
}
