using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutine helpers (the game's own, not Prime31.Utils).
/// </summary>
public static class Utils
{
	/// <summary>
	/// Runs routine from its start on behaviour. The iterators the callers pass are new, so
	/// starting one is all it takes; callers stop the coroutines they replace first.
	/// </summary>
	public static Coroutine RestartCoroutine(MonoBehaviour behaviour, IEnumerator routine)
	{
		return behaviour.StartCoroutine(routine);
	}
}
