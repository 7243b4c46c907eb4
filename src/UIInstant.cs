using UnityEngine;

/// <summary>
/// Base of the instant (untweened) UI switches: Play(true) jumps to the "to" state, Play(false) back to "from".
/// </summary>
public abstract class UIInstant : MonoBehaviour
{
	public abstract void Play(bool forward);
}
