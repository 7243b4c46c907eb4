using UnityEngine;

public static class RandomUtility
{
	/// <summary>
	/// True or false with even odds.
	/// </summary>
	public static bool RandomBoolean()
	{
		return Random.value < 0.5f;
	}
}
