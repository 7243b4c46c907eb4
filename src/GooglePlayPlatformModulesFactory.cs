using System;
using UnityEngine;

using brasatia.managers.platform;

/// <summary>
/// Google Play build: Play Games as game center, Google billing as store. No analytics keys or
/// push-registration plug-in are part of this project, so none are given.
/// </summary>
public class GooglePlayPlatformModulesFactory : PlatformModulesFactory
{
    public string getFlurryApiKey()
    {
        return null;
    }

    public string getKontagentApiKey()
    {
        return null;
    }

    public string getEcoSystemName()
    {
        return "android";
    }

    public GameCenterWrapper getGameCenterWrapper()
    {
        return new GooglePlayGameCenter();
    }

    public void initAdditionalPlugins(Action<string> onNotificationIdChanged)
    {
    }

    public InAppProxy getInAppProxy(MonoBehaviour monoBehaviour, InAppListener inAppListener)
    {
        return new GoogleStoreProxy(inAppListener);
    }
}
