/*
 * Plays the runner's sound effects through the AudioManager singleton: alternating footstep sounds
 * keyed to frames of the sprite animation, a cycling set of four jump clips, and the fall, hurt
 * and sliding sounds. Flags held on the instance keep each footstep sound and the sliding sound
 * from replaying until the matching reset or the opposite event occurs. SetJumpClips must be
 * called before PlayNextJumpSound for it to play the configured clips.
 */
using UnityEngine;
using brasatia.runner.states;

/// <summary>
/// Runner sound effects.
/// </summary>
public class FootstepSounds
{
	/// <summary>
	/// The runner sprite animation.
	/// </summary>
	readonly exSpriteAnimation spriteAnimation;
    // Jump sounds.
	string m_sound0;
	string m_sound1;
	string m_sound2;
	string m_sound3;
    // Current jump index.
	int m_index = 0;
    // Is there already a fall impact in the air?
    bool m_isAlreadyPlayedFallImpactInTheAir = false;
    // Is there already a fall impact in the ground?
    bool m_isAlreadyPlayedFallImpactInTheGround = false;
    // Is already flying on the ground.
    bool m_isAlreadyFlyingOnTheGround = false;

    /// <summary>
    /// Initializes a new instance of the <see cref="FootstepSounds"/> class.
    /// </summary>
    public FootstepSounds(exSpriteAnimation exSpriteAnimation)
    {
		spriteAnimation = exSpriteAnimation;

        Reset();
    }

    /// <summary>
    /// Clears the footstep flags and the jump cycle; the sliding flag is left as it is and is
    /// cleared only by ResetTouchdownFlag.
    /// </summary>
    void Reset()
    {
        m_isAlreadyPlayedFallImpactInTheGround = false;
        m_isAlreadyPlayedFallImpactInTheAir = false;
		m_index = 0;
    }

    // Fall.
    public void PlayFallSound()
    {
		// Skips the fall sound while that clip is still playing, so repeated calls do not stack
		// it.
		if (!SingletonMonoBehaviour<AudioManager>.Instance.IsPlaying (SoundEventNames.FxRunnerDeathReception1))
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.FxRunnerDeathReception1, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1);
        }
    }

    // Touchdown.
	public void PlayTouchdownSound()
    {
        // The sliding sound plays once; later calls do nothing until ResetTouchdownFlag clears the
        // flag, which PlayJumpSound also sets.
        if(!m_isAlreadyFlyingOnTheGround)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.FxRunnerDeathSliding, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1);
            m_isAlreadyFlyingOnTheGround = true;
        }
    }

    public void FadeTouchdownSound(float iSpeed)
    {
        // Fades the sliding sound only when the given speed is under 50 and the clip is playing.
        if ((iSpeed < 50) && SingletonMonoBehaviour<AudioManager>.Instance.IsPlaying(SoundEventNames.FxRunnerDeathSliding))
        {
            SingletonMonoBehaviour<AudioManager>.Instance.FadeVolume(SoundEventNames.FxRunnerDeathSliding, 0.0f, 0.2f);
        }
    }

    public void PlayJumpSound(bool isTouchingGround)
    {
        // The hurt sound plays on every call; the sliding sound is added only when on the ground.
        SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.FxRunnerHurt, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1);


        if (isTouchingGround)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.FxRunnerDeathSliding, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1);
            m_isAlreadyFlyingOnTheGround = true;
        }
        
        
    }

    public void ResetTouchdownFlag()
    {
        m_isAlreadyFlyingOnTheGround = false;
    }

    // Jump.
	public void PlayNextJumpSound()
    {
		SingletonMonoBehaviour<AudioManager>.Instance.Play(GetCurrentJump(), AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1);
    }

	string GetCurrentJump()
	{
		// The index advances before a clip is selected, so after Reset the clips cycle m_sound1,
		// m_sound2, m_sound3, m_sound0.
		m_index = (m_index + 1) % 4;

		switch(m_index)
		{
		case 0:
			return m_sound0;
		case 1:
			return m_sound1;
		case 2:
			return m_sound2;
		}

		return m_sound3;
	}

    // Footsteps
    public virtual void playFootStepSound()
    {
        if (RunnerStateManager.CurrentState == RunnerStates.Transition)
        {
            return;
        }

        // Fast forward is tested by type rather than by reference because each FastForwardState is
        // a separate instance, not one of the shared RunnerStates objects.
        if (RunnerStateManager.CurrentState.type == RunnerStateType.STATE_FAST_FORWARD)
        {
            return;
        }

        // Preventing playing several fall impact... (as it is based on the animated image)
        if (!m_isAlreadyPlayedFallImpactInTheGround && (spriteAnimation.GetCurFrameIndex() == 0))
        {
            SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.FxRunnerFootstep1, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1);
            m_isAlreadyPlayedFallImpactInTheGround = true;
            m_isAlreadyPlayedFallImpactInTheAir = false;
        }


        // Preventing playing several fall impact... (as it is based on the animated image)
        if (!m_isAlreadyPlayedFallImpactInTheAir && (spriteAnimation.GetCurFrameIndex() == 4))
        {
            // Setting one flag and clearing the other makes frames 0 and 4 alternate, so staying
            // on one frame across many calls plays its sound only once.
            SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.FxRunnerFootstep2, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1);
            m_isAlreadyPlayedFallImpactInTheAir = true;
            m_isAlreadyPlayedFallImpactInTheGround = false;
        }

    }

    public void SetJumpClips(string jump1, string jump2, string jump3, string jump4)
    {
        m_sound0 = jump1;
        m_sound1 = jump2;
        m_sound2 = jump3;
        m_sound3 = jump4;
    }

    public void PlaySound(string name) 
    {
        SingletonMonoBehaviour<AudioManager>.Instance.Play(name, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1);
    }
}
