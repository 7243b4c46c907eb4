using UnityEngine;

/// <summary>
/// Moves its object at once to the local position "to" (forward) or "from".
/// </summary>
public class InstantPosition : UIInstant
{
	public Vector3 from;
	public Vector3 to;

	public override void Play(bool forward)
	{
		transform.localPosition = forward ? to : from;
	}
}
