/*
 * A singleton component that relays statistics events to subscribers of onStatisticsEvent.
 */
using UnityEngine;
using brasatia.statistics.core;

[AddComponentMenu("BrasaTia/Missions/Statistics Event Hook")]
public class StatisticsEventHookBehaviour : SingletonMonoBehaviour<StatisticsEventHookBehaviour>, StatisticsHook
{ 
	/// <summary>
	/// An empty delegate is the initial value, so raising the event needs no null check when there
	/// are no subscribers.
	/// </summary>
	public event StatisticsEventDelegate onStatisticsEvent = delegate {};
	
	public void dispatchEvent(StatisticsEventType eventType, int amount)
	{
		// -1 is passed as the parameter when the caller gives none.
		onStatisticsEvent(eventType, -1, amount);
	}
	
	public void dispatchEvent(StatisticsEventType eventType, System.Object parameter, int amount)
	{
		onStatisticsEvent(eventType, parameter, amount);
	}
	
}
