/*
 * Base class for shop panels that slide in and out with a position tween and play a sound in each
 * direction. initSounds must run first, as it does in a subclass's Awake, or both sound names stay
 * null.
 */
using UnityEngine;

public class MShopInterface : MonoBehaviour
{
	[SerializeField]
	private TweenPosition tweenPosition;

	public UICheckboxCustom checkBox;

	private string SOUND_UP;

	private string SOUND_DOWN;

	public void initSounds(string iSoundUp, string iSoundDown)
	{
		SOUND_UP = iSoundUp;
		SOUND_DOWN = iSoundDown;
	}

	public virtual void showInterface()
	{
		tweenPosition.Play(true);
		// The "up" sound is given half the tween duration as an extra argument; for example, a 0.5
		// s tween passes 0.25.
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SOUND_UP, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f, tweenPosition.duration * 0.5f);
	}

	public virtual void hideInterface()
	{
		tweenPosition.Play(false);
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SOUND_DOWN, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
	}
}
