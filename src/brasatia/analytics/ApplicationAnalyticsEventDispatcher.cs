/*
 * Singleton through which game code raises analytics events, where dispatchEvent calls the
 * combined handler with the event and an untyped parameter. The constructor seeds that handler
 * with a shared static no-op, so dispatching with no subscribers never invokes null. Subscription
 * add and remove are synchronized, and ExternalAnalyticsEventHandler subscribes in OnEnable.
 */
using UnityEngine;

using System.Runtime.CompilerServices;

namespace brasatia.analytics
{
	[AddComponentMenu("BrasaTia/Managers/ApplicationAnalyticsEventDispatcher")]
	internal class ApplicationAnalyticsEventDispatcher : SingletonMonoBehaviour<ApplicationAnalyticsEventDispatcher>
	{
		public delegate void StatisticsEventHandler(ApplicationAnalyticsEvent type, object parameter);

		public event StatisticsEventHandler eventHandler
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_externalEventHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_externalEventHandler -= value;
			}
		}

		private StatisticsEventHandler m_externalEventHandler;
		private static StatisticsEventHandler m_defaultEventHandler;


		public ApplicationAnalyticsEventDispatcher ()
		{
			if(m_defaultEventHandler == null)
			{
				// Created once and shared by every instance.
				m_defaultEventHandler = new StatisticsEventHandler (defaultEventHandler);
			} 

			m_externalEventHandler = m_defaultEventHandler;
		}

		public void dispatchEvent(ApplicationAnalyticsEvent appEvent, object parameter)
		{
			m_externalEventHandler(appEvent, parameter);
		}

		private static void defaultEventHandler(ApplicationAnalyticsEvent type, object param)
		{
		}
	}
}
