/*
 * Plays the resurrection effect as coroutines started together in Start, each first waiting its
 * own serialized delay. A light column fades in and out, a glow and a blue elevation follow the
 * rising runner, and a short big spark, sparkles and a halo follow. The big spark step hides the
 * column, glow, elevation and sparkles, starts the halo and calls ResurrectionEffectFinishedCB.
 * After m_globalDuration, ResurrectionGlobalDurationFinishedCB fires and the object is destroyed
 * two seconds later. The shared step fields let one coroutine read another's progress.
 */
using System.Collections;
using UnityEngine;

public class ConsumableResurrection : MonoBehaviour 
{

    /// <summary>
    /// Both callbacks are invoked directly, so the caller must assign them before the effect
    /// reaches them.
    /// </summary>
    public delegate void SimpleResurrectionCBType();
    public SimpleResurrectionCBType ResurrectionEffectFinishedCB;
    public SimpleResurrectionCBType ResurrectionGlobalDurationFinishedCB;


    [SerializeField]
    private exSprite m_lightColumnSprite;

    [SerializeField]
    private exSprite m_glowSprite;

    [SerializeField]
    private exSprite m_blueElevationSprite;

    [SerializeField]
    private exSprite m_bigSparkSprite1;

    [SerializeField]
    private HaloExpendableAnim m_haloExpandable;

    [SerializeField]
    private ParticleEmitter m_sparklesParticleEmitter;

    [SerializeField]
    private float m_lightColumnDuration = 1;

    [SerializeField]
    private float m_glowDuration = 1;

    [SerializeField]
    private float m_lightColumnDelay;

    [SerializeField]
    private float m_glowDelay;

    [SerializeField]
    private float m_blueElevationDuration = 0.8f;

    [SerializeField]
    private float m_blueElevationDelay = 0.2f;

    [SerializeField]
    private float m_bigSparkDelay = 0.2f;

    [SerializeField]
    private float m_sparklesDelay = 0;

    [SerializeField]
    private float m_sparklesDuration = 1;

    [SerializeField]
    private float m_runnerDuration = 1;

    [SerializeField]
    private float m_runnerDelay;

    [SerializeField]
    private float m_globalDuration = 3;

    private float _lightColumnStep;
    private float _glowStep;
    private float _runnerStep;
    private Vector3 _runnerInitialPosition;
    private Vector3 _runnerFinalPosition;
    private bool _animationMustEnd;

    /// <summary>
    /// Steps are reset and the runner's start and end positions, 156 units apart vertically, are
    /// captured before any coroutine moves it.
    /// </summary>
    void Start() 
    {
        _lightColumnStep = 0;
        _glowStep = 0;
        _runnerStep = 0;
        m_sparklesParticleEmitter.emit = false;

        _runnerInitialPosition = GameManager.Runner.position;
        _runnerFinalPosition = _runnerInitialPosition + 156 * Vector3.up;
        _animationMustEnd = false;
        m_haloExpandable.reset();
        AudioManager.Instance.Play(SoundEventNames.FxConsumableResurrect, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);

        StartCoroutine(lightColumn());
        StartCoroutine(glow());
        StartCoroutine(bigSpark());
        StartCoroutine(blueElevation());
        StartCoroutine(sparkles());
        StartCoroutine(moveRunner());
        StartCoroutine(globalDuration());
    }

    private void enable(bool b) 
    {
        ObjectHelper.SetActiveSelf(m_lightColumnSprite.gameObject, b);
        ObjectHelper.SetActiveSelf(m_glowSprite.gameObject, b);
        ObjectHelper.SetActiveSelf(m_blueElevationSprite.gameObject, b);
        ObjectHelper.SetActiveSelf(m_sparklesParticleEmitter.gameObject, b);
    }


    /// <summary>
    /// The glow alpha rises at twice the glow's own step while the light column is below its
    /// halfway point, then holds at 1. With m_glowDuration 1, after 0.25 s the alpha is 0.5.
    /// </summary>
    private IEnumerator glow() {
        yield return new WaitForSeconds(m_glowDelay);
        ObjectHelper.SetActiveSelf(m_glowSprite.gameObject, true);
        while (!_animationMustEnd)
        {
            _glowStep += Time.deltaTime/m_glowDuration;

            Color newColor = m_glowSprite.color;
            if (_lightColumnStep < 0.5F) {
                newColor.a = 2 * _glowStep;
            }
            else {
                newColor.a = 1;
            }

            m_glowSprite.color = newColor;

            yield return null;
        }
        ObjectHelper.SetActiveSelf(m_glowSprite.gameObject, false);
    }

    /// <summary>
    /// The alpha forms a trapezoid over m_lightColumnDuration seconds: 4*step up to 0.25, 1 until
    /// 0.75, then 4*(1-step). At step 0.1 and at step 0.9 it is 0.4. The loop ends once the step
    /// reaches 1.
    /// </summary>
    private IEnumerator lightColumn() 
    {
        yield return new WaitForSeconds(m_lightColumnDelay);
        ObjectHelper.SetActiveSelf(m_lightColumnSprite.gameObject, true);
        while (_lightColumnStep < 1)
        {
            _lightColumnStep += Time.deltaTime/m_lightColumnDuration;

            Color newColor = m_lightColumnSprite.color;
            if (_lightColumnStep < 0.25F) {
                newColor.a = 4 * _lightColumnStep;
            }
            else if (_lightColumnStep < 0.75F) {
                newColor.a = 1;
            }
            else {
                newColor.a = 4 * (1 - _lightColumnStep);
            }

            m_lightColumnSprite.color = newColor;

            yield return null;
        }
    }

    /// <summary>
    /// Only the y scale shrinks toward 0.66; Mathf.Lerp clamps the step, so it holds at 0.66 after
    /// m_blueElevationDuration.
    /// </summary>
    private IEnumerator blueElevation() 
    {
        yield return new WaitForSeconds(m_blueElevationDelay);
        ObjectHelper.SetActiveSelf(m_blueElevationSprite.gameObject, true);

        Vector3 initialScale = m_blueElevationSprite.transform.localScale;
        float finalScaleY = 0.66F;
        float step = 0;

        while (!_animationMustEnd)
        {
            step += Time.fixedDeltaTime/m_blueElevationDuration;
            Vector3 newScale = new Vector3(initialScale.x, Mathf.Lerp(initialScale.y, finalScaleY, step), initialScale.z);
            m_blueElevationSprite.transform.localScale = newScale;

            yield return null;
        }
        ObjectHelper.SetActiveSelf(m_blueElevationSprite.gameObject, false);

    }

    private IEnumerator bigSpark()
    {
        yield return new WaitForSeconds(m_bigSparkDelay);
        StartCoroutine(playBigSparkAnimation());
    }

    private IEnumerator sparkles()
    {
        yield return new WaitForSeconds(m_sparklesDelay);
        ObjectHelper.SetActiveSelf(m_sparklesParticleEmitter.gameObject, true);
        m_sparklesParticleEmitter.emit = true;
        yield return new WaitForSeconds(m_sparklesDuration);
        m_sparklesParticleEmitter.emit = false;
    }

    /// <summary>
    /// The runner moves linearly up over m_runnerDuration seconds. The glow and elevation sprites
    /// are kept 55 and 95 units below it.
    /// </summary>
    private IEnumerator moveRunner() 
    {
        yield return new WaitForSeconds(m_runnerDelay);
        while (_runnerStep < 1)
        {
            _runnerStep += Time.deltaTime/m_runnerDuration;
            GameManager.Runner.position = Vector3.Lerp(_runnerInitialPosition, _runnerFinalPosition, _runnerStep);
            DiagnosticsHelper.SetGameObjectPositionY(m_glowSprite.gameObject, GameManager.Runner.position.y-55);
            DiagnosticsHelper.SetGameObjectPositionY(m_blueElevationSprite.gameObject, GameManager.Runner.position.y-95);
            yield return null;
        }
    }

    /// <summary>
    /// The two-second delay on Destroy leaves the halo and fading particles time to finish after
    /// the callback.
    /// </summary>
    private IEnumerator globalDuration() 
    {
        yield return new WaitForSeconds(m_globalDuration);
        ResurrectionGlobalDurationFinishedCB();
        Object.Destroy(gameObject, 2);
    }

    /// <summary>
    /// The spark shows for 0.07 s, then every other part is hidden. With the default 0.2 s delay
    /// this cuts the column short at about 0.27 s.
    /// </summary>
    private IEnumerator playBigSparkAnimation() 
    {
        ObjectHelper.SetActive(m_bigSparkSprite1.gameObject, true);

        yield return new WaitForSeconds(0.07f);
        ObjectHelper.SetActive(m_bigSparkSprite1.gameObject, false);

        ObjectHelper.SetActive(m_lightColumnSprite.gameObject, false);
        ObjectHelper.SetActive(m_glowSprite.gameObject, false);
        ObjectHelper.SetActive(m_blueElevationSprite.gameObject, false);
        ObjectHelper.SetActive(m_sparklesParticleEmitter.gameObject, false);
        m_haloExpandable.startAnimation();
        ResurrectionEffectFinishedCB();
    }
}
