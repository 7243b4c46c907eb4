/*
 * Animates the two sliding doors that cover screen transitions, with interactions blocked while
 * they move. Start parks both doors just off screen, and each open or close runs a coroutine that
 * plays both tweens, waits until both have stopped, records the closed state and calls the
 * callback. Closing leaves interactions disabled. Only a finished open hides the doors and turns
 * interactions back on.
 */
using UnityEngine;
using System.Collections;
using System;

public class TransitionDoors : MonoBehaviour 
{
	public TweenPosition leftDoorTweenPosition;
	public TweenPosition rightDoorTweenPosition;

	private UIPanel m_uiPanel;
	private bool m_areClosed;


	private void Awake()
    {
		m_uiPanel = this.GetComponent<UIPanel>();
    }

	private void Start() 
	{
		// Each door starts 50 units beyond the screen half: for a virtual width of 1024, the left
		// door sits at -562 and the right one at 562.
		leftDoorTweenPosition.from = new Vector3(-UIManager.VirtualScreenSize.x * 0.5f - 50, 0, 0);
		rightDoorTweenPosition.from = new Vector3(UIManager.VirtualScreenSize.x * 0.5f + 50, 0, 0);

		leftDoorTweenPosition.transform.localPosition = leftDoorTweenPosition.from;

		rightDoorTweenPosition.transform.localPosition = rightDoorTweenPosition.from;
	}

	public void openDoors(Action iOnComplete) 
	{
		openDoors(0, iOnComplete);
	}

	public void openDoors(float iDelay, Action iOnComplete) 
	{
		// When the left door is already at its off-screen start, the doors count as open and
		// nothing runs, and the callback is not called either.
		if (leftDoorTweenPosition.transform.localPosition.x == leftDoorTweenPosition.from.x) 
		{
			return;
		}

		StartCoroutine(doorsAnimationCoroutine(false, iDelay, iOnComplete));
	}

	public void closeDoors(Action iOnComplete)
	{
		closeDoors(0, iOnComplete);
	}

	public void closeDoors(float iDelay, Action iOnComplete)
	{
		StartCoroutine(doorsAnimationCoroutine(true, iDelay, iOnComplete));
	}

	private IEnumerator doorsAnimationCoroutine(bool iCloseDoors, float iDelay, Action iOnComplete) 
	{
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.enableInteractions(false);

		if (iDelay > 0)
		{
			yield return new WaitForSeconds(iDelay);
		}

		// It stays false for the whole animation; it becomes true only after a close has fully
		// finished.
		m_areClosed = false;

		if (iCloseDoors) 
		{
			ObjectHelper.SetActive(leftDoorTweenPosition.gameObject, true);
			ObjectHelper.SetActive(rightDoorTweenPosition.gameObject, true);
			m_uiPanel.enabled = true;
		}

		// Play(true) runs the tweens forward toward closed, and Play(false) runs them back to the
		// off-screen start.
		leftDoorTweenPosition.Play(iCloseDoors);
		rightDoorTweenPosition.Play(iCloseDoors);

		if(iCloseDoors) 
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiLoadingDoorsClose, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
		}
		else 
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiLoadingDoorsOpen, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
		}
		
		// Polls each frame until both tween components have disabled themselves.
		while(leftDoorTweenPosition.enabled || rightDoorTweenPosition.enabled) 
		{
			yield return null;
		}

		m_areClosed = iCloseDoors;

		if (iOnComplete != null) 
		{
			iOnComplete();
		}

		if (iCloseDoors)
		{
			// Garbage collection runs only while the doors cover the screen.
			GC.Collect();
		}

		// After an open, the doors and their panel are turned off and input comes back; after a
		// close, input stays blocked.
		if (!iCloseDoors)
		{
			ObjectHelper.SetActive(leftDoorTweenPosition.gameObject, false);
			ObjectHelper.SetActive(rightDoorTweenPosition.gameObject, false);
			m_uiPanel.enabled = false;

			SingletonMonoBehaviour<MenuInterfaceManager>.Instance.enableInteractions(true);

		}
	}

	public bool areClosed() 
	{
		return m_areClosed;
	}
}
