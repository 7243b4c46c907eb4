/*
 * Sets up platform plugins at startup and keeps notifications in step with the app's lifecycle.
 * Awake keeps the object across scene loads, initialises dialogs, local notifications and extra
 * platform plugins, and then requests a store-review prompt. Registration ids arrive through a
 * callback that stores them in a static property. Quitting reschedules local notifications. Pause,
 * resume, enable and disable turn the notification listeners off and on.
 */
using System;
using UnityEngine;

public class PluginsManager : MonoBehaviour
{
	private static string _registrationId;

	public static string RegistrationId
	{
		get
		{
			return PluginsManager._registrationId;
		}
		private set
		{
			PluginsManager._registrationId = value;
		}
	}

	public PluginsManager()
	{
	}

	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		FacebookDialogs.Init();
		LocalNotifications.Init();
		// Cleared before the plugins start, so it reads empty until onNotificationIdChanged
		// supplies an id.
		PluginsManager.RegistrationId = string.Empty;
		string reviewTitle = string.Empty;
		var additionalPlugins = PlatformModulesProvider.Current;
		additionalPlugins.initAdditionalPlugins(this.onNotificationIdChanged);
		LifecycleHooks.Initialize();
		reviewTitle = Localizer.Get("popup.ask.review.title.android", new object[0]);
		string reviewMessage = string.Empty;
		// The prompt uses the Android title, an empty message and localized yes, no and review
		// button texts.
		DialogUtility.ShowFromStoreReview(20, 24f, reviewTitle, reviewMessage, Localizer.Get("popup.ask.review.yesButton", new object[0]), Localizer.Get("popup.ask.review.noButton", new object[0]), Localizer.Get("popup.ask.review.reviewButton", new object[0]));
	}

	private void onNotificationIdChanged(string registrationId)
	{
		PluginsManager.RegistrationId = registrationId;
	}

	private void OnApplicationQuit()
	{
		// Rescheduling on quit restarts the come-back delays from the moment the app closes.
		LocalNotifications.ScheduleLocalNotifications();
	}

	private void OnApplicationPause(bool paused)
	{
		// Pause handling applies only on Android; elsewhere the listeners stay as OnEnable and
		// OnDisable left them.
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		if (paused)
		{
			LocalNotifications.RemoveNotificationsListeners();
			LifecycleHooks.OnApplicationPause();
		}
		else
		{
			LocalNotifications.AddNotificationsListeners();
			LifecycleHooks.OnApplicationResume();
		}
	}

	private void OnEnable()
	{
		LocalNotifications.AddNotificationsListeners();
	}

	private void OnDisable()
	{
		LocalNotifications.RemoveNotificationsListeners();
	}
}
