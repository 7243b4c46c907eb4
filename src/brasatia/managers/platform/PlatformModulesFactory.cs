/*
 * Contract for a platform-specific factory that supplies analytics API keys, the ecosystem name, a
 * game center wrapper and an in-app proxy, and starts any additional plugins.
 */
using System;
using UnityEngine;

namespace brasatia.managers.platform
{
	public interface PlatformModulesFactory
	{
		string getFlurryApiKey();

		string getKontagentApiKey();

		string getEcoSystemName();

		GameCenterWrapper getGameCenterWrapper();

		void initAdditionalPlugins(Action<string> onNotificationIdChanged);

		InAppProxy getInAppProxy(MonoBehaviour monoBehaviour, InAppListener inAppListener);
	}
}
