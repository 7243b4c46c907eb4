// Stand-in for Prime31's FlurryAndroid ads (not Prime31's code): no ad network here, so no ad space ever fills; calls are logged.
using System;
using System.Collections.Generic;
using Prime31;

public enum FlurryAdPlacement
{
	BannerTop,
	BannerBottom,
	FullScreen
}

public static class FlurryAndroid
{
	public static readonly List<string> calls = new List<string>();

	public static void fetchAdsForSpace(string adSpace, FlurryAdPlacement adSize)
	{
		PluginHost.Record(calls, "FlurryAndroid", "fetchAdsForSpace " + adSpace + " " + adSize);
		// This always fails, on a later frame, in this stub; Prime31's plug-in asks Flurry's ad
		// network, which may fill the space.
		FlurryAndroidManager.postSpaceDidFailToReceiveAd(adSpace);
	}

	public static void displayAd(string adSpace, FlurryAdPlacement adSize, long timeout)
	{
		PluginHost.Record(calls, "FlurryAndroid", "displayAd " + adSpace + " " + adSize + " " + timeout);
	}
}

public static class FlurryAndroidManager
{
	public static event Action<string> spaceDidReceiveAdEvent;

	public static event Action<string> spaceDidFailToReceiveAdEvent;

	public static event Action<string> onVideoCompletedEvent;

	internal static void postSpaceDidFailToReceiveAd(string adSpace)
	{
		PluginHost.Post(() =>
		{
			if (spaceDidFailToReceiveAdEvent != null) spaceDidFailToReceiveAdEvent(adSpace);
		});
	}
}
