// Stand-in for Prime31's FacebookManager (not Prime31's code): the events the social plug-in answers with.
using System;
using Prime31;

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;

	/// <summary>
	/// Never raised in this stub; Prime31's raises it when a login fails.
	/// </summary>
	public static event Action<P31Error> loginFailedEvent;

	public static event Action<string> dialogCompletedWithUrlEvent;

	public static event Action<P31Error> dialogFailedEvent;

	internal static void postSessionOpened()
	{
		PluginHost.Post(() =>
		{
			if (sessionOpenedEvent != null) sessionOpenedEvent();
		});
	}

	internal static void postDialogCompleted(string url)
	{
		PluginHost.Post(() =>
		{
			if (dialogCompletedWithUrlEvent != null) dialogCompletedWithUrlEvent(url);
		});
	}

	internal static void postDialogFailed(P31Error error)
	{
		PluginHost.Post(() =>
		{
			if (dialogFailedEvent != null) dialogFailedEvent(error);
		});
	}
}
