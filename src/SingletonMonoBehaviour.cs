using UnityEngine;

/// <summary>
/// Base of the game's one-per-scene managers. Instance is set in Awake; when it is read before
/// that Awake has run (another object's Awake), the active object of type T is looked up.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T s_instance;

	public static T Instance
	{
		get
		{
			// A destroyed instance compares equal to null, so a reloaded scene finds its own one.
			if (s_instance == null)
			{
				s_instance = (T)Object.FindObjectOfType(typeof(T));
			}
			return s_instance;
		}
	}

	public virtual void Awake()
	{
		s_instance = this as T;
	}
}
