/*
 * Receiver of statistics events, which exposes the event types it wants through an enumerator.
 */
using System.Collections.Generic;

namespace brasatia.statistics.core
{
	public interface StatisticsEventListener
	{
		void onStatisticsEvent(StatisticsEventType type, object parameter, int amount);

		IEnumerator<StatisticsEventType> getEventTypesToListen();
	}
}
