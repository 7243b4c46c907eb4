using brasatia.applicationStatistics;
using UnityEngine;

[AddComponentMenu("BrasaTia/Managers/ApplicationStatisticsEventDispatcher")]
class ApplicationStatisticsEventDispatcher : SingletonMonoBehaviour<ApplicationStatisticsEventDispatcher>
{
	public delegate void StatisticsEventHandler( ApplicationStatisticsEvent type, object parameter );

	public event StatisticsEventHandler eventHandler;
    static StatisticsEventHandler defaultHandler;

    /// <summary>
    /// The constructor seeds the event with a static no-op handler, so dispatchEvent can invoke it
    /// without a null check even when no listener has subscribed.
    /// </summary>
    public ApplicationStatisticsEventDispatcher()
    {
        if (defaultHandler == null)
        {
            defaultHandler = dumb;
        }
        eventHandler = defaultHandler;
    }

    public void dispatchEvent(ApplicationStatisticsEvent appEvent, object parameter)
	{
        // If every listener unsubscribes, including the no-op, this call throws on a null
        // delegate.
        eventHandler(appEvent, parameter);
	}

    static void dumb(ApplicationStatisticsEvent type, object param)
    {
        
    }
}
