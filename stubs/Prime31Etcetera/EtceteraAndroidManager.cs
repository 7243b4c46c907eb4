// Stand-in for Prime31's EtceteraAndroidManager (not Prime31's code): the events the Etcetera plug-in answers with.
using System;

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	public static event Action<string> notificationReceivedEvent;

	internal static void fireAlertButtonClicked(string buttonText)
	{
		if (alertButtonClickedEvent != null) alertButtonClickedEvent(buttonText);
	}
}
