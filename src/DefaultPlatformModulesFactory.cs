/*
 * Fallback platform factory that provides no analytics keys, a no-op game center wrapper, a
 * simulated store and no extra plugins.
 */
using System;
using UnityEngine;

using brasatia.managers.platform;

public class DefaultPlatformModulesFactory : PlatformModulesFactory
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
        // Returns the runtime platform's enum name, such as "WindowsEditor" in the editor on
        // Windows.
        return Application.platform.ToString();
    }

    public GameCenterWrapper getGameCenterWrapper()
    {
        return new NoOpGameCenterWrapper();
    }

    public void initAdditionalPlugins(Action<string> onNotificationIdChanged)
    {
    }

    public InAppProxy getInAppProxy(MonoBehaviour monoBehaviour, InAppListener inAppListener)
    {
        return new SimulatedStoreProxy(monoBehaviour, inAppListener);
    }
}
