/*
 * Plays a scripted tutorial of a hero dying, for the knight, wizard or archer. Awake loads the
 * finger textures and then either slides the camera in or starts the knight tutorial.
 * playAnimation waits for the camera slide, places the runner off screen and starts the hero's
 * clip; the OnAnim handlers switch the runner sprite for each phase, and OnLoopComplete reports
 * the first loop. hideInterface slides the camera away, and when that tween ends, destroyTutorial
 * records the death as seen for that hero, frees the textures and destroys the object.
 * IsFirstDeath reads the same per-hero prefs.
 */
using System;
using System.Collections;
using brasatia.model;
using UnityEngine;

public class DeathTutorial : MonoBehaviour
{
    private const string PREF_KNIGHT_FIRST_DEATH = "PREF_KNIGHT_FIRST_DEATH";

    private const string PREF_WIZARD_FIRST_DEATH = "PREF_WIZARD_FIRST_DEATH";

    private const string PREF_ARCHER_FIRST_DEATH = "PREF_ARCHER_FIRST_DEATH";

    [SerializeField]
    private Camera m_camera;

    [SerializeField]
    private Transform m_obstaclesKnight;

    [SerializeField]
    private Transform m_obstaclesKnightDash;

    [SerializeField]
    private Transform m_obstaclesWizard;

    [SerializeField]
    private Transform m_obstaclesArcher;

    [SerializeField]
    private TweenPosition m_fingerTweenPosition;

    [SerializeField]
    private Transform m_fingerBurst;

    [SerializeField]
    private Material m_fingerMaterial;

    [SerializeField]
    private Material m_fingerBurstMaterial;

    [SerializeField]
    private CharacterShadow m_runnerShadow;

    public exSpriteAnimation runnerAnimation;

    public Transform knightDash;

    public ParticleEmitter particleArcher;

    public ParticleEmitter particleWizard;

    private TweenPosition m_cameraTween;

    private bool m_playOnAwake;

    private Action m_onFirstLoopComplete;

    /// <summary>
    /// Defaults to the knight key and changes only when a clip for a known hero starts, so
    /// destroyTutorial marks whichever hero was last played.
    /// </summary>
    private string m_firstDeathPrefKey = "PREF_KNIGHT_FIRST_DEATH";

    private void Awake()
    {
        // These textures are unloaded in destroyTutorial, so the two materials hold them only
        // while the tutorial exists.
        m_fingerMaterial.mainTexture = (Texture)Resources.Load("Textures/Finger/texture_finger",typeof(Texture2D));
		m_fingerBurstMaterial.mainTexture = (Texture)Resources.Load("Textures/Finger/texture_finger_burst",typeof(Texture2D));

        m_cameraTween = m_camera.GetComponent<TweenPosition>();
        // Without playOnAwake, the camera snaps to the tween's start position and slides in, and
        // playAnimation is left for another caller.
        if (!m_playOnAwake)
        {
            m_camera.transform.localPosition = m_cameraTween.from;
            m_cameraTween.Play(true);
        }
        else
        {
            playAnimation(HeroType.KNIGHT, null);
        }
    }

    public void playAnimation(HeroType iHeroType, Action iOnFirstLoopComplete)
    {
        StartCoroutine(initRunner(iHeroType, iOnFirstLoopComplete));
    }

    private IEnumerator initRunner(HeroType iHeroType, Action iOnFirstLoopComplete)
    {
		// Only the obstacle set for the chosen hero stays active, and the finger and knight dash
		// stay hidden until needed.
		ObjectHelper.SetActive(m_fingerTweenPosition.gameObject, false);
		ObjectHelper.SetActive(knightDash.gameObject, false);
		ObjectHelper.SetActive(m_obstaclesKnight.gameObject, iHeroType == HeroType.KNIGHT);
		ObjectHelper.SetActive(m_obstaclesWizard.gameObject, iHeroType == HeroType.WIZARD);
		ObjectHelper.SetActive(m_obstaclesArcher.gameObject, iHeroType == HeroType.ARCHER);
        // Waits for the camera tween's duration so the runner is placed only after the camera has
        // arrived.
        yield return new WaitForSeconds(m_cameraTween.duration);
        runnerAnimation.transform.position = new Vector3(-getScreenBorder(), runnerAnimation.transform.position.y, runnerAnimation.transform.position.z);
        m_runnerShadow.resetFloorY();
        // animation is the legacy Animation component on this GameObject, which holds the per-hero
        // tutorial clips.
        if (animation != null)
        {
            yield return new WaitForSeconds(1f);
			ObjectHelper.SetActive(m_fingerTweenPosition.gameObject, true);
            // The callback is stored only now, so OnLoopComplete cannot fire it before a clip has
            // started.
            m_onFirstLoopComplete = iOnFirstLoopComplete;
            if (iHeroType == HeroType.KNIGHT)
            {
                animation.Play("Knight_DeathTutorial");
                m_firstDeathPrefKey = PREF_KNIGHT_FIRST_DEATH;
            }
            else if (iHeroType == HeroType.WIZARD)
            {
                animation.Play("Wizard_DeathTutorial");
                m_firstDeathPrefKey = PREF_WIZARD_FIRST_DEATH;
            }
            else if (iHeroType == HeroType.ARCHER)
            {
                animation.Play("Archer_DeathTutorial");
                m_firstDeathPrefKey = PREF_ARCHER_FIRST_DEATH;
            }
            else
            {
                Debug.LogError("Unknown tutorial type");
            }
        }
        else
        {
            Debug.LogError("No animation component found");
        }
    }

    public float getScreenBorder()
    {
        // The orthographic half width in world units is the half height times the aspect ratio,
        // plus a margin of 100. For example, 1920x1080 with orthographicSize 540 gives 960, so the
        // border is 1060 and the runner starts at x = -1060.
        float halfScreenWidth = (float)Screen.width * m_camera.orthographicSize / (float)Screen.height;
        return halfScreenWidth + 100f;
    }

    public void hideInterface()
    {
        // Reuses the camera tween to move from the current position to x = 3000 on the same y and
        // z, with no delay. Reset restarts it, and when it finishes the tween calls
        // destroyTutorial on this object by name.
        m_cameraTween.method = UITweener.Method.EaseInOut;
        m_cameraTween.from = m_camera.transform.localPosition;
        m_cameraTween.to = new Vector3(3000f, m_camera.transform.localPosition.y, m_camera.transform.localPosition.z);
        m_cameraTween.eventReceiver = base.gameObject;
        m_cameraTween.callWhenFinished = "destroyTutorial";
        m_cameraTween.delay = 0f;
        m_cameraTween.Reset();
        m_cameraTween.Play(true);
    }

    public void destroyTutorial()
    {
        // Storing false makes IsFirstDeath return false for this hero from now on.
        PlayerPrefsStore.SetBool(m_firstDeathPrefKey, false);
        Resources.UnloadAsset(m_fingerMaterial.mainTexture);
        Resources.UnloadAsset(m_fingerBurstMaterial.mainTexture);
        // The object is destroyed after 0.25 s rather than at once.
        UnityEngine.Object.Destroy(base.gameObject, 0.25f);
    }

    public static bool IsFirstDeath(HeroType iHeroType)
    {
        string text = null;
        if (iHeroType == HeroType.KNIGHT)
        {
            text = PREF_KNIGHT_FIRST_DEATH;
        }
        else if (iHeroType == HeroType.WIZARD)
        {
            text = PREF_WIZARD_FIRST_DEATH;
        }
        else if (iHeroType == HeroType.ARCHER)
        {
            text = PREF_ARCHER_FIRST_DEATH;
        }
        if (!string.IsNullOrEmpty(text))
        {
            // A hero with no stored pref counts as a first death.
            return PlayerPrefsStore.GetBool(text, true);
        }
        // Hero types other than the three known ones are logged and always give false.
        Debug.LogError("This first death is not managed");
        return false;
    }

    /// <summary>
    /// Each knight phase handler switches the runner to the matching costume-0 sprite clip.
    /// </summary>
    private void OnAnimKnightRun()
    {
        runnerAnimation.Play("knight_costume0_run_animation");
    }

    private void OnAnimKnightJump()
    {
        runnerAnimation.Play("knight_costume0_jump_animation");
    }

    private void OnAnimKnightFall()
    {
        runnerAnimation.Play("knight_costume0_fall_animation");
    }

    private void OnAnimWizardRun()
    {
        runnerAnimation.Play("wizard_costume0_run_animation");
    }

    private void OnAnimWizardFly()
    {
        runnerAnimation.Play("wizard_costume0_fly_animation");
    }

    private void OnAnimWizardFall()
    {
        runnerAnimation.Play("wizard_costume0_fall_animation");
    }

    /// <summary>
    /// The archer handlers also set the particle emitter, so it emits only during the hover phase.
    /// </summary>
    private void OnAnimArcherRun()
    {
        runnerAnimation.Play("archer_costume0_run_animation");
        particleArcher.emit= false;
    }

    private void OnAnimArcherFall()
    {
        runnerAnimation.Play("archer_costume0_fall_animation");
		particleArcher.emit = false;
    }

    private void OnAnimArcherHover()
    {
        runnerAnimation.Play("archer_costume0_hover_animation");
		particleArcher.emit = true;
    }

    private void OnAnimArcherJump()
    {
        runnerAnimation.Play("archer_costume0_jump_animation");
		particleArcher.emit = false;
    }

    /// <summary>
    /// Runs the callback once and then clears it, so later loops of the clip do not repeat it.
    /// </summary>
    private void OnLoopComplete()
    {
        if (m_onFirstLoopComplete != null)
        {
            m_onFirstLoopComplete();
            m_onFirstLoopComplete = null;
        }
    }
}
