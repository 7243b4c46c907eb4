using UnityEngine;

/// <summary>
/// The mission system's log, written to the engine's log.
/// </summary>
public static class Logger
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void LogError(object message)
	{
		Debug.LogError(message);
	}
}
