/*
 * Plays a countdown overlay on one sprite. showCountDown keeps the sprite hidden for a delay, then
 * shows three digit sprites one second apart, each with a bounce and a sound. It then calls the
 * supplied callback and chains into the GO animation, which slides the sprite in from the right,
 * out to the left, and deactivates the object. showGO plays only the GO part, and both entry
 * points stop running coroutines first, so a second call restarts the sequence rather than
 * overlapping it. m_state records the phase, so isCountingDown is true only while the object is
 * active and before GO begins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

[AddComponentMenu("BrasaTia/UI/Game/Count down")]
public class MCountDown : MonoBehaviour
{
    private enum CountDownState
    {
        DIGITS,
        GO
    }

    private const float DIGIT_ANIM_DURATION = 1f;

    private const float GO_ANIM_DURATION = 0.5f;

    private const float LABEL_Y = 28f;

    [SerializeField]
    private UISprite m_spriteGameCountdown;

    private float m_countdownDuration;

    private Action m_goCallback;

    private float m_delay;

    private CountDownState m_state;

    public void showCountDown(Action countDownGoCallback, float delay)
    {
        StopAllCoroutines();
        m_goCallback = countDownGoCallback;
        m_delay = delay;
        ObjectHelper.SetActive(base.gameObject, true);
        Utils.RestartCoroutine(this, animateCountDown());
    }

    public void showGO()
    {
        StopAllCoroutines();
        ObjectHelper.SetActive(base.gameObject, true);
        Utils.RestartCoroutine(this, animateGO());
    }

    private IEnumerator<CustomYieldInstruction> animateCountDown()
    {
        m_state = CountDownState.DIGITS;
        // Recentres the label, since a previous GO animation leaves it off screen to the left;
        // alpha 0 keeps it hidden during the delay.
        base.transform.localPosition = new Vector3(0f, LABEL_Y, 0f);
        m_spriteGameCountdown.alpha = 0f;
        yield return new WaitForRealSeconds(m_delay);
        prepareDigitAnim("game_start_3");
        yield return new WaitForRealSeconds(DIGIT_ANIM_DURATION);
        prepareDigitAnim("game_start_2");
        yield return new WaitForRealSeconds(DIGIT_ANIM_DURATION);
        prepareDigitAnim("game_start_1");
        yield return new WaitForRealSeconds(DIGIT_ANIM_DURATION);
        // The callback runs before the GO animation starts, so whatever it resumes is already
        // running when GO appears.
        if (m_goCallback != null)
        {
            m_goCallback();
        }

        Utils.RestartCoroutine(this, animateGO());
    }

    private IEnumerator<CustomYieldInstruction> animateGO()
    {
        m_state = CountDownState.GO;
        m_spriteGameCountdown.spriteName = "game_start_go";
        m_spriteGameCountdown.MakePixelPerfect();
        base.transform.localScale = new Vector3(1f, 1f, 1f);
        m_spriteGameCountdown.alpha = 1f;
        SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.FxCountdownGo, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f, 0.15f);
        // The sprite's localScale.x is taken as its width. Example: a virtual width of 1024 and a
        // width of 100 give a start x of 512 + 200 = 712 and an exit x of -512 - 50 = -562.
        float labelWidth = m_spriteGameCountdown.transform.localScale.x;
        Vector3 leftPos = new Vector3((0f - UIManager.VirtualScreenSize.x) / 2f - labelWidth / 2f, LABEL_Y, 0f);
        base.transform.localPosition = new Vector3(UIManager.VirtualScreenSize.x / 2f + labelWidth * 2f, LABEL_Y, 0f);
        HOTween.To(base.transform, GO_ANIM_DURATION, new TweenParms().Prop("localPosition", new Vector3(0f, LABEL_Y, 0f)).Ease(EaseType.EaseOutExpo));
        // The exit tween is delayed by the entry duration, so the two 0.5 s moves play back to
        // back, and the 1.5 s wait below covers both before deactivating.
        HOTween.To(base.transform, GO_ANIM_DURATION, new TweenParms().Delay(GO_ANIM_DURATION).Prop("localPosition", leftPos).Ease(EaseType.EaseInQuint));
        yield return new WaitForRealSeconds(1.5f);
        ObjectHelper.SetActive(base.gameObject, false);
    }

    private void prepareDigitAnim(string spriteName)
    {
        m_spriteGameCountdown.spriteName = spriteName;
        m_spriteGameCountdown.MakePixelPerfect();
        base.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.FxCountdown321, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
        m_spriteGameCountdown.alpha = 1f;
        // Relative From tween: the digit starts 30 units above its current position and bounces
        // down to it, updating independently of Time.timeScale.
        HOTween.From(base.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f, 30f, 0f), true).Ease(EaseType.EaseOutBounce).UpdateType(UpdateType.TimeScaleIndependentUpdate));
    }

    public bool isCountingDown()
    {
        if (ObjectHelper.GetActive(base.gameObject))
        {
            // DIGITS is also the state during the initial delay, before the first digit shows.
            return m_state == CountDownState.DIGITS;
        }
        return false;
    }

    public bool isVisible()
    {
        return ObjectHelper.GetActive(base.gameObject);
    }
}
