using System.Collections.Generic;
using brasatia.statistics.core;

/// <summary>
/// Hands each event of the hook to the registered listeners whose getEventTypesToListen yields its
/// type. Listeners may be registered before or after the dispatcher subscribes to the hook, and
/// while an event is handed on: each event goes to the listeners registered when it arrived.
/// </summary>
public class StatisticsEventDispatcher
{
	private readonly StatisticsHook _hook;
	private readonly List<StatisticsEventListener> _listeners = new List<StatisticsEventListener>();

	public StatisticsEventDispatcher(StatisticsHook hook)
	{
		_hook = hook;
	}

	public void addStatisticsEventListener(StatisticsEventListener listener)
	{
		_listeners.Add(listener);
	}

	public void removeStatisticsEventListener(StatisticsEventListener listener)
	{
		_listeners.Remove(listener);
	}

	/// <summary>
	/// Subscribes to the hook; each call must be matched by one removeStatisticsEventListeners.
	/// </summary>
	public void addStatisticsEventListeners()
	{
		_hook.onStatisticsEvent += dispatchEvent;
	}

	public void removeStatisticsEventListeners()
	{
		_hook.onStatisticsEvent -= dispatchEvent;
	}

	private void dispatchEvent(StatisticsEventType type, object parameter, int amount)
	{
		foreach (StatisticsEventListener listener in _listeners.ToArray())
		{
			IEnumerator<StatisticsEventType> eventTypes = listener.getEventTypesToListen();
			while (eventTypes.MoveNext())
			{
				if (eventTypes.Current == type)
				{
					listener.onStatisticsEvent(type, parameter, amount);
					break;
				}
			}
		}
	}
}
