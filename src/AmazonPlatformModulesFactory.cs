using System;
using UnityEngine;

using brasatia.managers.platform;

/// <summary>
/// Amazon Appstore build: GameCircle as game center, Amazon in-app purchasing as store. No
/// analytics keys or push-registration plug-in are part of this project, so none are given.
/// </summary>
public class AmazonPlatformModulesFactory : PlatformModulesFactory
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
        return "amazon";
    }

    public GameCenterWrapper getGameCenterWrapper()
    {
        return new AmazonGameCenter();
    }

    public void initAdditionalPlugins(Action<string> onNotificationIdChanged)
    {
    }

    public InAppProxy getInAppProxy(MonoBehaviour monoBehaviour, InAppListener inAppListener)
    {
        return new AmazonStoreProxy(inAppListener);
    }
}
