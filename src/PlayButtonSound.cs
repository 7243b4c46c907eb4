/*
 * Plays the UI button-press sound at full volume each time the object is clicked.
 */
using UnityEngine;

public class PlayButtonSound : MonoBehaviour
{
	private void OnClick()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.Play( SoundEventNames.UiButtonPressed, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f );
	}
}
