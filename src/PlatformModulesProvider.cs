/*
 * The static constructor picks the platform factory once: Amazon modules for the Amazon App Store
 * target and Google Play modules for any other target.
 */
using UnityEngine;

using brasatia.managers.platform;

public static class PlatformModulesProvider
{
	public static readonly PlatformModulesFactory Current;

	static PlatformModulesProvider()
	{
		if (BuildInfo.Current.storeTarget == BuildInfo.AndroidStoreTarget.AMAZON_APP_STORE)
		{
            Current = new AmazonPlatformModulesFactory();
        }
		else
		{
            Current = new GooglePlayPlatformModulesFactory();
        }
	}
}
