using UnityEngine;



// Mono Base class to override for any object that needs Pause/Resume logic
public abstract class PausableMonoBehaviour : MonoBehaviour 
{
	/// <summary>
	/// Every concrete subclass must supply both pause and resume behaviour.
	/// </summary>
	public abstract void onPause();
	public abstract void onResume();
}
