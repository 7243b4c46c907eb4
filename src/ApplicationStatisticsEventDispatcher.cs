/*
 * Singleton hub that passes each analytics event and its parameter to the handlers attached to its
 * event.
 */
using brasatia.analytics;
using UnityEngine;

[AddComponentMenu("BrasaTia/Managers/ApplicationStatisticsEventDispatcher")]
class ApplicationStatisticsEventDispatcher : SingletonMonoBehaviour<ApplicationStatisticsEventDispatcher>
{
	public delegate void StatisticsEventHandler( ApplicationAnalyticsEvent type, object parameter );

	public event StatisticsEventHandler eventHandler;
    static StatisticsEventHandler defaultHandler;

    public ApplicationStatisticsEventDispatcher()
    {
        if (defaultHandler == null)
        {
            defaultHandler = dumb;
        }
        // Seeding the event with a shared no-op keeps dispatchEvent from invoking a null delegate
        // when nothing has subscribed.
        eventHandler = defaultHandler;
    }

    public void dispatchEvent(ApplicationAnalyticsEvent appEvent, object parameter)
	{
        eventHandler(appEvent, parameter);
	}

    static void dumb(ApplicationAnalyticsEvent type, object param)
    {
        
    }
}
