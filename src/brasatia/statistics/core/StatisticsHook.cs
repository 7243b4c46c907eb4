/*
 * Source of statistics events that handlers subscribe to through onStatisticsEvent.
 */
namespace brasatia.statistics.core
{
	public interface StatisticsHook
	{
		event StatisticsEventDelegate onStatisticsEvent;
	}
}
