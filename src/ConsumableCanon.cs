/*
 * Plays a cannon sequence. Start runs a screen flash. At its midpoint the flash shows the cannon,
 * calls CanonAppearingCB, and starts the cannon animation after one second. Update then follows
 * the animation's frame index through FRAME_0, FRAME_3 and FRAME_4, moving the runner, and
 * afterwards starts the smoke animation and particles. It calls CanonLaunchedCB and destroys the
 * object two seconds later. Both callbacks are invoked without a null check, so they must be
 * assigned before they fire.
 */
using UnityEngine;

public class ConsumableCanon : MonoBehaviour
{
    /// <summary>
    /// Each state names the frame index Update is waiting for next.
    /// </summary>
    public enum CanonState
    {
        STATE_NONE = 0,
        STATE_FRAME_0,
        STATE_FRAME_3,
        STATE_FRAME_4,
    }

    CanonState m_canonState;

    public exSpriteAnimation m_canonSpriteAnimation;
    public exSpriteAnimation m_canonSmokeSpriteAnimation;
    public ParticleEmitter m_canonSmokeParticle;

    string m_canonSpriteAnimation_Anim = "canonblast_animation";
    string m_canonSpriteSmokeAnimation_Anim = "canonblast_smoke_animation";

    /// <summary>
    /// Runner position saved at frame 0 and restored at frame 4.
    /// </summary>
    Vector3 m_posBeforeAnim;

    public delegate void SimpleCanonCBType();

    public SimpleCanonCBType CanonAppearingCB;
    public SimpleCanonCBType CanonLaunchedCB;

    /// <summary>
    /// Everything starts hidden; the flash coroutine shows the cannon.
    /// </summary>
    private void Awake()
    {
        ObjectHelper.SetActiveSelf(m_canonSpriteAnimation.gameObject, false);
        ObjectHelper.SetActiveSelf(m_canonSmokeSpriteAnimation.gameObject, false);
        ObjectHelper.SetActiveSelf(m_canonSmokeParticle.gameObject, false);

        m_canonState = CanonState.STATE_NONE;
    }

    private void Start()
    {
        // One-second flash that raises the alpha from 0.16 to 1 and lowers it back.
        StartCoroutine(screenFlashEffectCoroutine(1, 0.16f, 1));
    }

    private void Update()
    {
        if (m_canonSpriteAnimation.IsPlaying(m_canonSpriteAnimation_Anim))
        {
            switch (m_canonState)
            {
                case CanonState.STATE_FRAME_0:
                    if (m_canonSpriteAnimation.GetCurFrameIndex() == 0)
                    {
                        m_posBeforeAnim = GameManager.Runner.position;
                        SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.FxConsumableCanonBlast, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1);
                        m_canonState = CanonState.STATE_FRAME_3;
                    }
                    break;
                case CanonState.STATE_FRAME_3:
                    if (m_canonSpriteAnimation.GetCurFrameIndex() == 3)
                    {
                        // Shifts the runner from the saved position while frame 3 is showing.
                        GameManager.Runner.position = m_posBeforeAnim + new Vector3(-41, -16, 0);
                        m_canonState = CanonState.STATE_FRAME_4;
                    }
                    break;
                case CanonState.STATE_FRAME_4:
                    if (m_canonSpriteAnimation.GetCurFrameIndex() == 4)
                    {
                        GameManager.Runner.position = m_posBeforeAnim;

                        StartCoroutine(playAnimation(m_canonSmokeSpriteAnimation, m_canonSpriteSmokeAnimation_Anim, 0, true));

                        throwRunner();

                        // FRAME_0 is also the value the smoke check below waits for, so the smoke
                        // branch emits particles and then sets NONE.
                        m_canonState = CanonState.STATE_FRAME_0;
                    }
                    break;
                default:
                    break;
            }
        }

        if (m_canonSmokeSpriteAnimation.IsPlaying(m_canonSpriteSmokeAnimation_Anim))
        {
            switch (m_canonState)
            {
                case CanonState.STATE_FRAME_0:
                    if (m_canonSmokeSpriteAnimation.GetCurFrameIndex() == 0)
                    {
                        StartCoroutine(emitParticule(m_canonSmokeParticle));

                        m_canonState = CanonState.STATE_NONE;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Waits the delay, shows the sprite, plays the clip, polls once per frame until it stops, and
    /// optionally hides the sprite. The cannon stays visible, while the smoke is hidden at the end.
    /// </summary>
    private System.Collections.IEnumerator playAnimation(exSpriteAnimation iSpriteAnimation, string iAnimationName, float iDelay, bool iDesactiveAtEnd)
    {
        yield return new WaitForSeconds(iDelay);

        GameObject spriteGameObject = iSpriteAnimation.gameObject;
        ObjectHelper.SetActiveSelf(spriteGameObject, true);

        iSpriteAnimation.Play(iAnimationName);

        while (iSpriteAnimation.IsPlaying(iAnimationName))
        {
            yield return null;
        }

        if (iDesactiveAtEnd)
        {
            ObjectHelper.SetActiveSelf(spriteGameObject, false);
        }
    }

    /// <summary>
    /// Keeps the emitter on until the accumulated time reaches maxEnergy, adding fixedDeltaTime
    /// once per rendered frame. The emitter object is left active.
    /// </summary>
    private System.Collections.IEnumerator emitParticule(ParticleEmitter iParticleEmitter)
    {
        float maxEnergy = iParticleEmitter.maxEnergy;
        float time = 0;

        ObjectHelper.SetActiveSelf(iParticleEmitter.gameObject, true);
        iParticleEmitter.emit = true;

        while (time < maxEnergy)
        {
            time += Time.fixedDeltaTime;

            yield return null;
        }
        iParticleEmitter.emit = false;
    }

    /// <summary>
    /// The two-second delay lets the smoke coroutines run; Unity stops them when the object is
    /// destroyed.
    /// </summary>
    private void throwRunner()
    {
        CanonLaunchedCB();

        Destroy(this.gameObject, 2);
    }

    /// <summary>
    /// step goes from 0 to 1 by fixedDeltaTime/iDuration per frame. The first half lerps the alpha
    /// from start to final, for example 0.58 at step 0.25. The first frame at or past 0.5 runs the
    /// one-time cannon setup, and the second half lerps back, giving 0.58 at step 0.75.
    /// </summary>
    private System.Collections.IEnumerator screenFlashEffectCoroutine(float iDuration, float iStartTransparencyValue, float iFinalTransparencyValue)
    {
        ObjectHelper.SetActive(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.panelWhiteBackground.gameObject, true );
        
        bool increasingAlphaValue = true;

        SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.FxConsumableCanonBlastWhite, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1);

        float step = 0;
        while (step < 1)
        {
            if (step < 0.5f)
            {
                changeWhiteBackgroundAlpha(Mathf.Lerp(iStartTransparencyValue, iFinalTransparencyValue, 2 * step));
            }
            else
            {
                if (increasingAlphaValue)
                {
                    // Set before the animation starts so Update is already waiting for frame 0.
                    m_canonState = CanonState.STATE_FRAME_0;

                    changeWhiteBackgroundAlpha(1);

                    ObjectHelper.SetActiveSelf(m_canonSpriteAnimation.gameObject, true);

                    CanonAppearingCB();

                    StartCoroutine(playAnimation(m_canonSpriteAnimation, m_canonSpriteAnimation_Anim, 1, false));

                    increasingAlphaValue = false;
                }

                changeWhiteBackgroundAlpha(Mathf.Lerp(iFinalTransparencyValue, iStartTransparencyValue, 2 * step - 1));
            }

            step += Time.fixedDeltaTime / iDuration;
            yield return null;
        }

        // Hides the white panel once the flash ends.
        ObjectHelper.SetActive(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.panelWhiteBackground.gameObject, false);
    }

    void changeWhiteBackgroundAlpha(float iAlpha)
    {
        SingletonMonoBehaviour<MenuInterfaceManager>.Instance.panelWhiteBackground.alpha = iAlpha;
    }
}
