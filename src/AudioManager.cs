/*
 * Plays, tracks and cleans up sound and music clips through one persistent manager. A Play call
 * resolves a clip, either directly or by name through the dictionary filled in Start from m_clips.
 * It then checks the mute flag and volume of the clip's category. Next it either reuses or creates
 * a child GameObject with an AudioSource, wrapped in a GameAudioSource kept in
 * m_gameAudioSourceList. LateUpdate destroys finished entries, while Stop, StopAll and the fade
 * coroutines remove or adjust entries by clip or by clip name. Applied volume is the requested
 * volume times the category volume; mute flags persist on set, volumes only through
 * saveAudioVolumes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
	#region Enum
	/// <summary>
	/// NORMAL plays a new source per call and LOOP makes the AudioSource loop and keeps it out of
	/// LateUpdate cleanup. INTERRUPTIBLE restarts the first existing source of the same clip
	/// instead of adding one. ONCE_A_FRAME drops a call made within one frame of the latest source
	/// of that clip.
	/// </summary>
	public enum AudioClipMode {
		NORMAL,
		LOOP,
		INTERRUPTIBLE,
		ONCE_A_FRAME
	}
	public enum AudioClipType {
		SOUND,
		MUSIC
	}
	#endregion

	/// <summary>
	/// Every live source the manager created; indices from Find(AudioClip) point into it and shift
	/// when RemoveGameAudioSource removes an entry.
	/// </summary>
	private List<GameAudioSource> m_gameAudioSourceList;
	/// <summary>
	/// Clip name to clip, filled in Start; name-based Play and Stop find nothing before Start has
	/// run.
	/// </summary>
	private Dictionary<string, AudioClip> m_clipDictionnary;
    private bool m_musicMuted;
    private bool m_soundMuted;
	/// <summary>
	/// Category volumes that scale each source's originalVolume; Play skips a category whose volume
	/// is 0.02 or less.
	/// </summary>
	private float m_musicVolume = 1;
	private float m_soundVolume = 1;

    #region Class
    /// <summary>
    /// Pairs an AudioSource with its mode, category, requested volume and creation time;
    /// originalVolume is kept so the applied volume can be recomputed whenever the category volume
    /// changes.
    /// </summary>
    public class GameAudioSource
    {
        #region Properties
		public float originalVolume { get; private set; }
		#endregion

        #region Members
        public AudioSource audioSource;
        public AudioClipMode audioClipMode;
        public AudioClipType audioClipType;
        public bool paused;
		#endregion

		#region constructors
		public GameAudioSource(AudioSource iAudioSource, AudioClipMode iMode, AudioClipType iType, float iVolume) {
			audioSource = iAudioSource;
			audioClipMode = iMode;
			audioClipType = iType;
			// Read by the ONCE_A_FRAME check in Play, which compares it with Time.time at a later
			// call.
			m_creationTime = Time.time;
			originalVolume = iVolume;
		}
		#endregion
        #region Methods
		public void updateVolume() {
			// Example: originalVolume 0.5 on a MUSIC source with music volume 0.8 gives 0.4.
			audioSource.volume = SingletonMonoBehaviour<AudioManager>.Instance.GetAudioSourceGlobalVolume(originalVolume, audioClipType);
		}
		
		/// <summary>
		/// Applies the current category volume before starting, so a restarted source picks up any
		/// change made since it was created.
		/// </summary>
		public void play() {
			updateVolume();
			audioSource.Play ();
		}
		#endregion
        #region Getters/Setters

		private float m_creationTime;
		public float creationTime { get { return m_creationTime;  } }

        #endregion
    }
    #endregion

	#region Properties
	/// <summary>
	/// Setting either flag also writes it to PlayerPrefsStore, so Awake, Mute and Unmute all
	/// persist the value.
	/// </summary>
	public bool MusicMuted { get { return m_musicMuted; } set { m_musicMuted = value; PlayerPrefsStore.SetBool("PREF_MUSIC_MUTED", value); } }
    public bool SoundMuted { get { return m_soundMuted; } set { m_soundMuted = value; PlayerPrefsStore.SetBool("PREF_SOUND_MUTED", value); } }
	#endregion

    /// <summary>
    /// Assigned in the inspector; Start keys them by clip name, logging and skipping any later clip
    /// whose name was already added.
    /// </summary>
    public AudioClip[] m_clips;

    /// <summary>
    /// Creates the list and dictionary and loads saved settings; the mute flags go through the
    /// properties, which write the loaded value back, while volumes go straight to the fields.
    /// </summary>
    public override void Awake () {
        base.Awake();

        m_gameAudioSourceList = new List<GameAudioSource>();
		m_clipDictionnary = new Dictionary<string, AudioClip> ();

        SoundMuted = PlayerPrefsStore.GetBool("PREF_SOUND_MUTED", false);
		m_soundVolume = PlayerPrefsStore.GetFloat("PREF_SOUND_VOLUME", 1);

		MusicMuted = PlayerPrefsStore.GetBool("PREF_MUSIC_MUTED", false);
		m_musicVolume = PlayerPrefsStore.GetFloat("PREF_MUSIC_VOLUME", 1);
    }
	
	void Start ()
	{
		// fill clip dictonary
		for (int i = 0; i < m_clips.Length; ++i) {
			try {
				m_clipDictionnary.Add(m_clips[i].name, m_clips[i]);
			} catch(System.ArgumentException) {
				Debug.Log("[AudioManager] Try to add a key which already exists " + m_clips[i].name);
			}
		}
	}

	/// <summary>
	/// Removes at most one finished entry per frame: a source that is not playing, not LOOP and not
	/// paused. Breaking after the removal avoids skipping the entry that shifts into index i.
	/// </summary>
	private void LateUpdate()
	{
		// Remove the GameAudioSources with an audioClip already played
		for (int i = 0; i < m_gameAudioSourceList.Count; i++) {
			if (!m_gameAudioSourceList[i].audioSource.isPlaying && m_gameAudioSourceList[i].audioClipMode != AudioClipMode.LOOP && !m_gameAudioSourceList[i].paused) {
				RemoveGameAudioSource(i);
				break ;
			}
		}
	}

	/// <summary>
	/// Returns the list index of the first source holding this exact clip object, or -1;
	/// returnValue always equals i.
	/// </summary>
	private int Find( AudioClip iAudioClip )
	{
		int returnValue = 0;
		for( int i=0; i<m_gameAudioSourceList.Count; i++ ) {
			GameAudioSource wGameAudioSource = m_gameAudioSourceList[i];
			if( wGameAudioSource.audioSource.clip == iAudioClip ) {
				return returnValue;
			}
			returnValue++;
		}
		return -1;
	}

    /// <summary>
    /// Matches on clip name and returns the first tracked source, paused or not, or null.
    /// </summary>
    public GameAudioSource Find(string iName)
    {
        for (int i = 0; i < m_gameAudioSourceList.Count; i++)
        {
            GameAudioSource wGameAudioSource = m_gameAudioSourceList[i];
            if (wGameAudioSource.audioSource.clip.name == iName)
            {
                return wGameAudioSource;
            }
        }
        return null;
    }

    /// <summary>
    /// Each source gets its own child GameObject named after the clip, so destroying that object in
    /// RemoveGameAudioSource or StopAll removes the source.
    /// </summary>
    private GameAudioSource CreateNewGameAudioSource(AudioClip iAudioClip, AudioClipMode iGameAudioSourceMode, AudioClipType iType, float iVolume) {
        GameObject wGameObject = new GameObject("AudioSource_" + iAudioClip.name);
		wGameObject.transform.parent = this.gameObject.transform;
        AudioSource wAudioSource = wGameObject.AddComponent<AudioSource>();
        wAudioSource.clip = iAudioClip;
        GameAudioSource wGameAudioSource = new GameAudioSource(wAudioSource, iGameAudioSourceMode, iType, iVolume);
        m_gameAudioSourceList.Add(wGameAudioSource);
        switch (iGameAudioSourceMode) {
			case AudioClipMode.LOOP:
			wAudioSource.loop = true;
                break;
			default:
			wAudioSource.loop = false;
                break;
        }
		
		wGameAudioSource.play();
        return wGameAudioSource;
    }
	
    private void RemoveGameAudioSource(int iIndex) {
        GameAudioSource wGameAudioSource = m_gameAudioSourceList[iIndex];
        wGameAudioSource.audioSource.Stop();
        Destroy(wGameAudioSource.audioSource.gameObject);
        m_gameAudioSourceList.RemoveAt(iIndex);
    }
	
#region Public Methods
    /// <summary>
    /// Returns without creating anything when the clip's category is muted or its volume is 0.02 or
    /// lower; e.g. with sound volume 0.01 no source is made, so raising the volume later does not
    /// bring that sound back.
    /// </summary>
    public void Play(AudioClip iAudioClip, AudioClipMode iMode, AudioClipType iType, float iVolume) {    
        switch (iType)
        {
            case AudioClipType.MUSIC:
                if (MusicMuted
				|| m_musicVolume <= 0.02f)
                    return;
                break;
            case AudioClipType.SOUND:
                if (SoundMuted
				|| m_soundVolume <= 0.02f)
                    return;
                break;
        }

		switch (iMode) {
			case AudioClipMode.INTERRUPTIBLE: {
				// Reuses the first source of this clip and restarts it from the beginning; iVolume
				// is then ignored, as play() uses the originalVolume the source was created with.
				int wIndex = Find(iAudioClip);
				if( wIndex == -1 ) {
					CreateNewGameAudioSource(iAudioClip, iMode, iType, iVolume);
				} else {
					m_gameAudioSourceList[wIndex].audioSource.Stop();
					m_gameAudioSourceList[wIndex].play();
				}
			}
			break;
			case AudioClipMode.ONCE_A_FRAME:
			// FindLastIndex picks the most recently created source of this clip, since its
			// creationTime is the one compared.
			int wIndex_oaf = m_gameAudioSourceList.FindLastIndex(s => s.audioSource.clip == iAudioClip);
			if( wIndex_oaf != -1 ) {
				// Example: at 60 frames per second deltaTime is about 0.0167, so a call 0.01
				// seconds after the last source of this clip was created makes nothing, while one
				// 0.02 seconds after makes a new source.
				float diffTime = Time.time - m_gameAudioSourceList[wIndex_oaf].creationTime;
				// A new source is created only if the latest one was started more than one frame
				// ago; otherwise the call is dropped.
				if( diffTime > Time.deltaTime ) {
					CreateNewGameAudioSource(iAudioClip, iMode, iType, iVolume);     
				}
			} else {
				CreateNewGameAudioSource(iAudioClip, iMode, iType, iVolume);
			}
			break;
			default:
			CreateNewGameAudioSource(iAudioClip, iMode, iType, iVolume); 	        
			break;
        }
    }
    /// <summary>
    /// The clip name is resolved only when the delay ends, through the name-based overload.
    /// </summary>
    public void Play(string iClipName, AudioClipMode iMode, AudioClipType iType, float iVolume, float iDelay) {
        StartCoroutine(PlayWithDelayCoroutine(iClipName, iMode, iType, iVolume, iDelay));
    }
    private IEnumerator PlayWithDelayCoroutine(string iClipName, AudioClipMode iMode, AudioClipType iType, float iVolume, float iDelay) {
        yield return new WaitForSeconds(iDelay);
        Play(iClipName, iMode, iType, iVolume);
    }
    /// <summary>
    /// Logs an error and plays nothing for a name missing from the dictionary.
    /// </summary>
    public void Play(string iClipName, AudioClipMode iMode, AudioClipType iType, float iVolume) {
        AudioClip wAudioClip = new AudioClip();
		if( m_clipDictionnary.TryGetValue(iClipName, out wAudioClip ) ) {
			Play (wAudioClip, iMode, iType, iVolume);	
		} else {
			Debug.LogError("[Sound Manager] Try to play an invalid sound name " + iClipName);
		}
    }

	/// <summary>
	/// Returns if any tracked source already has a clip of that name, so requesting the current
	/// music keeps it playing. Otherwise it snapshots the music sources present now; music started
	/// later is not faded by this call.
	/// </summary>
	public void FadeToMusic( string iClipName, AudioClipMode iMode, float iVolume, float iTimeToFade) {
		// Only an earlier music fade is cancelled; delayed plays and other fades go on.
		if (m_fadeToMusic != null) {
			StopCoroutine(m_fadeToMusic);
		}
        if (Find(iClipName) != null)
            return;
		List<GameAudioSource> wCurrentMusics = new List<GameAudioSource>();
		for( int i=0; i<m_gameAudioSourceList.Count; i++ ) {
			if( m_gameAudioSourceList[i].audioClipType == AudioClipType.MUSIC ) {
				wCurrentMusics.Add(m_gameAudioSourceList[i]);
			}
		}

		m_fadeToMusic = fadeToMusic(wCurrentMusics, iClipName, iMode, iVolume, iTimeToFade);
		StartCoroutine(m_fadeToMusic);
	}

	private IEnumerator m_fadeToMusic;

	/// <summary>
	/// Lowers each snapshotted source linearly from its starting volume to 0 over iTimeToFade
	/// seconds, then stops them and plays the new clip. Example: iTimeToFade 2 at 60 frames per
	/// second adds about 0.0083 to step per frame, so the fade lasts about 120 frames; with no
	/// current music the new clip plays at once.
	/// </summary>
	private IEnumerator fadeToMusic(List<GameAudioSource> iCurrentMusics, string iClipName, AudioClipMode iMode, float iVolume, float iTimeToFade) {
		//fade out a tous
		float step = 0;
		List<float> initalVolumes = new List<float>();
		for( int i=0; i<iCurrentMusics.Count; i++ ) {
			initalVolumes.Add(iCurrentMusics[i].audioSource.volume);
		}
		if (iCurrentMusics.Count > 0)
		{
			while( step < 1 ) {
				step += Time.deltaTime / iTimeToFade;
			
				//volume down toutes les musiques
				for( int i=0; i<iCurrentMusics.Count; i++ ) {
					iCurrentMusics[i].audioSource.volume = Mathf.Lerp(initalVolumes[i], 0f, step);
				}
				yield return null;
			}
		}
		
		//detruit les AudioSources
		for( int i=0; i<iCurrentMusics.Count; i++ ) {
			Stop(iCurrentMusics[i].audioSource.clip);
		}
		
		// Goes through the checks in Play, so a muted music category ends the fade with silence
		// and no new source.
		Play(iClipName, iMode, AudioClipType.MUSIC, iVolume);
	}

    /// <summary>
    /// Only the first source of the clip is checked; if its mode differs nothing is stopped.
    /// </summary>
    public void Stop(AudioClip iAudioClip, AudioClipMode iMode) {
		int wIndex = Find(iAudioClip);
		if( wIndex != -1 && m_gameAudioSourceList[wIndex].audioClipMode == iMode ) {
			RemoveGameAudioSource(wIndex);
		}
    }

    /// <summary>
    /// The paused flag keeps LateUpdate from treating the non-playing source as finished and
    /// destroying it.
    /// </summary>
    public void Pause(string iClipName)
    {
        GameAudioSource wGameAudioSource = Find(iClipName);
        if (wGameAudioSource != null)
        {
            wGameAudioSource.audioSource.Pause();
            wGameAudioSource.paused = true;
        }
    }

    /// <summary>
    /// A paused source continues where it stopped and an unpaused one restarts from the beginning.
    /// With no source, the clip plays as NORMAL MUSIC with m_musicVolume as its own volume, so the
    /// applied volume is that value squared: 0.5 gives 0.25.
    /// </summary>
    public void Resume(string iClipName)
    {
        GameAudioSource wGameAudioSource = Find(iClipName);
        if (wGameAudioSource != null)
        {
            if (wGameAudioSource.paused)
            {
                wGameAudioSource.paused = false;
                wGameAudioSource.audioSource.UnPause();
            }
            else
            {
                wGameAudioSource.play();
            }
        }
        else
        {
            Play(iClipName, AudioClipMode.NORMAL, AudioClipType.MUSIC, m_musicVolume);
        }
    }

    /// <summary>
    /// Destroys every source regardless of mode or pause state and empties the list in one pass.
    /// </summary>
    public void StopAll() {
        for (int i = 0; i < m_gameAudioSourceList.Count; ++i) {
            m_gameAudioSourceList[i].audioSource.Stop();
            Destroy(m_gameAudioSourceList[i].audioSource.gameObject);
        }
        m_gameAudioSourceList.Clear();
    }

	public void Stop( AudioClip iAudioClip ) {
		int wIndex = Find(iAudioClip);
		if( wIndex != -1 ) {
			RemoveGameAudioSource(wIndex);
		}
	}

	/// <summary>
	/// Resolves through the clip dictionary, so the name must belong to a clip in m_clips.
	/// </summary>
	public void Stop( string iClipName ) {
		
		AudioClip wAudioClip = null;
		m_clipDictionnary.TryGetValue (iClipName, out wAudioClip);
		if (wAudioClip != null) {
			Stop (wAudioClip);	
		} else {
			Debug.LogError( "[Sound Manager] Try to stop an invalid sound name");
		}
	}
	
    /// <summary>
    /// True for any tracked source with that clip name, including a paused one or a finished one
    /// LateUpdate has not yet removed.
    /// </summary>
    public bool IsPlaying(string iClipName)
    {
        for (int i = 0; i < m_gameAudioSourceList.Count; i++)
            if (m_gameAudioSourceList[i].audioSource.clip.name == iClipName)
                return true;
        return false;
    }

	/// <summary>
	/// Mutes existing sources of the category and sets the flag, which also makes Play refuse new
	/// clips of that category until Unmute.
	/// </summary>
	public void Mute(AudioClipType iType) {
		for( int i=0; i<m_gameAudioSourceList.Count; i++ ) {
			GameAudioSource wGameAudioSource = m_gameAudioSourceList[i];
			if( wGameAudioSource.audioClipType == iType ) {
				wGameAudioSource.audioSource.mute = true;
			} 
		}
		switch( iType ) {
			case AudioClipType.MUSIC:
			MusicMuted = true;
			break;
			case AudioClipType.SOUND:
			SoundMuted = true;
			break;
		}
	}

	/// <summary>
	/// Only sources still tracked are unmuted; clips Play refused while muted are not started.
	/// </summary>
	public void Unmute(AudioClipType iType) {
		for( int i=0; i<m_gameAudioSourceList.Count; i++ ) {
			GameAudioSource wGameAudioSource = m_gameAudioSourceList[i];
			if( wGameAudioSource.audioClipType == iType ) {
				wGameAudioSource.audioSource.mute = false;
			} 
		}
		switch( iType ) {
			case AudioClipType.MUSIC:
			MusicMuted = false;
			break;
			case AudioClipType.SOUND:
			SoundMuted = false;
			break;
		}
	}
#endregion

	/// <summary>
	/// The default branch returning 1 applies only to a value outside the two enum members.
	/// </summary>
	private float GetAudioSourceGlobalVolume(float iVolume, AudioClipType iType)
	{
		switch (iType) {
			case AudioClipType.MUSIC:
			return iVolume * m_musicVolume;
			case AudioClipType.SOUND:
			return iVolume * m_soundVolume;
			default:
			return 1;
		}
	}

	#region Coroutines
	public void FadeOut( string iName, float iDuration, bool iStopSound = true ) {
		StartCoroutine(FadeOutCoroutine(iName, iDuration, iStopSound));
	}
	
	/// <summary>
	/// Fades the first source with this clip name to 0 over iDuration seconds of frame time. The
	/// catches and the null check cover the source being destroyed mid-fade; with iStopSound the
	/// name is then stopped through the dictionary.
	/// </summary>
	private IEnumerator FadeOutCoroutine( string iName, float iDuration, bool iStopSound ) {
		GameAudioSource wAudioSource = Find(iName);
		if( wAudioSource != null ) {
			float initialVolume = wAudioSource.audioSource.volume;
			float step = 0;

			while( step < iDuration ) {
                try
                {
                    wAudioSource.audioSource.volume = Mathf.Lerp(initialVolume, 0, step / iDuration);
                }
                catch (MissingReferenceException) { break; }
                catch (System.NullReferenceException) { break; }
				
				step += Time.deltaTime;
				yield return null;
			}
			
			if (wAudioSource.audioSource != null)
			{
				wAudioSource.audioSource.volume = 0;
			}
			if( iStopSound ) {
				Stop(iName);
			}
		}
	}	
	
	public void FadeVolume( string iName, float iVolume, float iDuration ) {
		StartCoroutine(FadeVolumeCoroutine(iName, iVolume, iDuration));
	}

	/// <summary>
	/// The target is scaled by the category volume, like Play's volume. Step grows by
	/// Time.fixedDeltaTime per rendered frame: with fixedDeltaTime 0.02 and iDuration 1 the fade
	/// lasts 50 frames at any frame rate. originalVolume is unchanged, so a later category volume
	/// change resets this level.
	/// </summary>
	private IEnumerator FadeVolumeCoroutine( string iName, float iVolume, float iDuration ) {
		GameAudioSource wGameAudioSource = Find (iName);
		if(wGameAudioSource == null)
			yield break ;
		float initialVolume = wGameAudioSource.audioSource.volume;
		float finalVolume = GetAudioSourceGlobalVolume(iVolume, wGameAudioSource.audioClipType);
		float step = 0;
		while( step < iDuration ) {
			if (!wGameAudioSource.audioSource) // to avoid missing object reference exception
				yield break ;
			wGameAudioSource.audioSource.volume = Mathf.Lerp(initialVolume, finalVolume, step / iDuration);
			step += Time.fixedDeltaTime;
			yield return null;
		}
		if (wGameAudioSource.audioSource != null) {
			wGameAudioSource.audioSource.volume = finalVolume;
		}
	}
	#endregion

	#region VolumeManagement

	/// <summary>
	/// A different value recomputes every music source from its originalVolume; it is saved only by
	/// saveAudioVolumes.
	/// </summary>
	public float MusicVolume
	{
		get { return m_musicVolume; }
		set {
			if (m_musicVolume != value) {
				m_musicVolume = value;
				foreach (GameAudioSource gameAudioSource in m_gameAudioSourceList) {
					if (gameAudioSource.audioClipType == AudioClipType.MUSIC) {
						gameAudioSource.updateVolume(); // update volume according to new volume
					}
				}
			}
		}
	}

	/// <summary>
	/// Persists both category volumes; mute flags are already saved by their setters.
	/// </summary>
	public void saveAudioVolumes() {
		PlayerPrefsStore.SetFloat("PREF_MUSIC_VOLUME", m_musicVolume);
		PlayerPrefsStore.SetFloat("PREF_SOUND_VOLUME", m_soundVolume);
	}

	public float SoundVolume
	{
		get { return m_soundVolume; }
		set {
			if (m_soundVolume != value) {
				m_soundVolume = value;
				foreach (GameAudioSource gameAudioSource in m_gameAudioSourceList) {
					if (gameAudioSource.audioClipType == AudioClipType.SOUND) {
						gameAudioSource.updateVolume(); // update volume according to new volume
					}
				}
			}
		}
	}
	#endregion
}
