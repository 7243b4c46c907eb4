/*
 * Debug panel for AudioManager: buttons start and stop music and a looping sound, mute or unmute
 * music and sound separately, stop everything, and toggle a coroutine that plays three coin sounds
 * in turn. Each toggle uses one screen slot whose label flips with a local flag.
 */
using UnityEngine;
using System.Collections;

public class TestGUI : MonoBehaviour {

	/// <summary>
	/// The flags are set only by this GUI and never read back from AudioManager, so they record
	/// button presses, not actual playback.
	/// </summary>
	bool bPlayMusic1;
	bool bPlayMusic2;
	bool bPlaySound2;

	bool bMuteMusic;
	bool bMuteSound;

	float volume = 1.0f;

	// Use this for initialization
	void Start () {
	
	}

	bool bRobbin;
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI()
	{
		// Music 1 has no stop button: once started, its button gives way to a volume slider, shown
		// only while music is unmuted, that writes MusicVolume on every GUI event.
		if (!bPlayMusic1)
		{
			if (GUI.Button(new Rect(10, 10, 150, 30), "Play Music 1"))
			{
				AudioManager.Instance.Play ("KiwiCastle - Zik - Accueil", AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.MUSIC, volume);

				bPlayMusic1 = true;
			}
		}
		else
		{
			if (!AudioManager.Instance.MusicMuted)
			{
				volume = GUI.HorizontalSlider(new Rect(180, 10, 80, 30), volume, 0.0F, 1.0F);

				AudioManager.Instance.MusicVolume = volume;
			}
		}

		if (!bPlayMusic2)
		{
			if (GUI.Button(new Rect(10, 50, 150, 30), "Play Music 2"))
			{
				AudioManager.Instance.Play ("KiwiCastle - Zik - GamePlay", AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.MUSIC, 0.7f);

				bPlayMusic2 = true;
			}
		}
		else
		{
			if (GUI.Button(new Rect(10, 50, 150, 30), "Stop Music 2"))
			{
				AudioManager.Instance.Stop ("KiwiCastle - Zik - GamePlay");

				bPlayMusic2 = false;
			}
		}

		if (!bPlaySound2)
		{
			if (GUI.Button(new Rect(10, 130, 150, 30), "Play Sound 2 (Loop)"))
			{
				AudioManager.Instance.Play ("misc010", AudioManager.AudioClipMode.LOOP, AudioManager.AudioClipType.SOUND, 0.8f);

				bPlaySound2 = true;
			}
		}
		else
		{
			if (GUI.Button(new Rect(10, 130, 150, 30), "Stop Sound 2"))
			{
				AudioManager.Instance.Stop ("misc010");

				bPlaySound2 = false;
			}
		}

		if (!bMuteMusic)
		{
			if (GUI.Button(new Rect(10, 170, 150, 30), "Mute Music"))
			{
				AudioManager.Instance.Mute (AudioManager.AudioClipType.MUSIC);

				bMuteMusic = true;
			}
		}
		else
		{
			if (GUI.Button(new Rect(10, 170, 150, 30), "Unmute Music"))
			{
				AudioManager.Instance.Unmute (AudioManager.AudioClipType.MUSIC);

				bMuteMusic = false;
			}
		}

		if (!bMuteSound)
		{
			if (GUI.Button(new Rect(10, 210, 150, 30), "Mute Sound"))
			{
				AudioManager.Instance.Mute (AudioManager.AudioClipType.SOUND);

				bMuteSound = true;
			}
		}
		else
		{
			if (GUI.Button(new Rect(10, 210, 150, 30), "Unmute Sound"))
			{
				AudioManager.Instance.Unmute (AudioManager.AudioClipType.SOUND);

				bMuteSound = false;
			}
		}

		if (!bRobbin)
		{
			if (GUI.Button(new Rect(10, 250, 150, 30), "Start Robbin"))
			{
				bRobbin = true;

				StartCoroutine (robbinCoroutine());
			}
		}
		else
		{
			if (GUI.Button(new Rect(10, 250, 150, 30), "Stop Robbin"))
			{
				// Only clears the flag; the coroutine ends when its loop condition is next
				// checked, after its current yield.
				bRobbin = false;
			}
		}

		// The flags are not cleared here, so the buttons keep their current labels.
		if (GUI.Button(new Rect(10, 290, 150, 30), "Stop Sound and Music"))
		{
			AudioManager.Instance.StopAll ();
		}
	}

	IEnumerator robbinCoroutine()
	{
		int index = 0;
		float time = 0.0f;

		float timeInterval = 0.1f;

		while (bRobbin)
		{


			if (time > timeInterval)
			{
				switch(index)
				{
				case 0:
					AudioManager.Instance.Play ("Kiwi_FX_Coin02-4", AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);

					break;
				case 1:
					AudioManager.Instance.Play ("Kiwi_FX_Coin02-5", AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
					
					break;
				case 2:
					AudioManager.Instance.Play ("Kiwi_FX_Coin02-6", AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1.0f);
					
					break;
				}

				// Wraps 0, 1, 2 back to 0 so the three coin sounds play in turn.
				index = (index + 1) % 3;
				
				time = 0.0f;
			}
			else
			{
				// The loop yields once per frame but adds the fixed timestep, so the interval
				// counts frames: with fixedDeltaTime 0.02, time passes 0.1 after about six frames,
				// giving a sound roughly every seventh frame at any frame rate.
				time += Time.fixedDeltaTime;
			}

			yield return null;
		}


	}
}
