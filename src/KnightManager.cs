/*
 * Drives the knight runner as a small state machine over KnightState, layered on
 * BaseRunnerManager. Update reads input each frame and moves through running, jumping, topped-off
 * jump, falling and reception. FixedUpdate then applies forces from flags that Update leaves
 * behind: isDeathHandled for the held upward push and m_dashStarted for the dash. Changes made
 * through the m_knightState property run exit and enter hooks that play animations and reset jump
 * flags, while several callbacks write m_state directly and skip those hooks. Landing comes back
 * through enterRunningState, and at most one dash per jump is allowed, after a release has been
 * seen since the jump started.
 */
using UnityEngine;

using brasatia.model;

public class KnightManager : BaseRunnerManager
{
    #region
    /// <summary>
    /// Explicit values fix each state's number; Update's switch sends NONE and DEAD to its default
    /// branch, which leaves the upward force off.
    /// </summary>
    public enum KnightState
    {
        STATE_NONE = 0,
        STATE_RUNNING = 1,
        STATE_JUMPING = 2,
        STATE_JUMPING_MAX = 3,
        STATE_FALLING = 4,
        STATE_DASH = 5,
        STATE_RECEPTION = 6,
        STATE_DEAD = 7,
    }
    #endregion

    #region
    private bool m_debug = false;
    private string m_jumpAnimationName = string.Empty;
    /// <summary>
    /// Target height above the launch point that setVerticalVelocity aims for when a held jump
    /// reaches full height.
    /// </summary>
    private float m_jumpMaxHeight = 540f;
    private string m_dashAudio = string.Empty;
    /// <summary>
    /// Becomes true once the input is seen released during a jump; tryToDash requires it, so a dash
    /// needs a release before the pressing press.
    /// </summary>
    private bool m_spaceMaintenedDurringJump = false;
    /// <summary>
    /// Set by startJump and cleared on running and on resurrection; Update watches for the release
    /// only while it is true.
    /// </summary>
    private bool m_spaceMaintenedDurringJumpAvailable = false;
    /// <summary>
    /// Limits the dash to once per jump. In FixedUpdate it also turns on the downward push whenever
    /// the upward force is off.
    /// </summary>
    private bool m_dashStarted = false;
    #endregion

    #region
    [SerializeField] private KnightDashEffect m_knightDashEffect = null;
    #endregion

    #region
    /// <summary>
    /// Setting runs onKnightStateExit for the old state, then onKnightStateEnter for the new one,
    /// and only then stores it, so the enter hook still sees the old value in m_state. Setting the
    /// current state again does nothing; for example, a second RUNNING neither replays the run
    /// animation nor clears the flags.
    /// </summary>
    private KnightState m_knightState
    {
        get
        {
            return m_state;
        }
        set
        {
            if (m_state == value)
            {
                if (m_debug)
                {
                    Debug.Log("We did not set the knight state to : " + value + " because it is already this state !");
                }

                return;
            }

            if (m_debug)
            {
                Debug.Log("-- Exit Knight :\t\t" + m_knightState + " --");
            }

            onKnightStateExit(m_state);

            if (m_debug)
            {
                Debug.Log("-- Enter Knight :\t\t" + value + " --");
            }

            onKnightStateEnter(value);
            m_state = value;
        }
    }

    /// <summary>
    /// Backing field. Writing it directly, as the transition, resurrection, canon and
    /// stopCurrentJump code does, skips both hooks.
    /// </summary>
    private KnightState m_state = KnightState.STATE_NONE;
    #endregion

    #region
    private void onKnightStateEnter(KnightState iKnightState)
    {
        switch (iKnightState)
        {
            case KnightState.STATE_RUNNING:
                playRunningAnimation();
                // Landing clears the jump and dash flags so the next jump starts fresh, and fades
                // out any dash sound over 0.1 seconds.
                m_spaceMaintenedDurringJumpAvailable = false;
                m_spaceMaintenedDurringJump = false;
                m_dashStarted = false;
                SingletonMonoBehaviour<AudioManager>.Instance.FadeOut(m_dashAudio, 0.1f, true);
                break;

            case KnightState.STATE_JUMPING:
                playJumpingAnimation();
                break;

            case KnightState.STATE_JUMPING_MAX:
                playJumpingMaxAnimation();
                break;

            case KnightState.STATE_FALLING:
            // Falling and dash share the base falling hooks on both enter and exit.
            case KnightState.STATE_DASH:
                onFallingStateEnter();
                break;
        }
    }

    private void onKnightStateExit(KnightState iKnightState)
    {
        switch(iKnightState)
        {
            case KnightState.STATE_FALLING:
            case KnightState.STATE_DASH:
                onFallingStateExit();
                break;

            default:
                break;
        }
    }
    #endregion

    #region
    public override void Awake()
    {
        base.Awake();

        // Registers four jump clips with AnimationController, which playJumpingFX later asks for
        // the next jump sound.
        AnimationController.SetJumpClips(SoundEventNames.FxKnightJump1, SoundEventNames.FxKnightJump2, SoundEventNames.FxKnightJump3, SoundEventNames.FxKnightJump4);

        // Initialize all the audios
        m_dashAudio = SoundEventNames.FxKnightDash;
        // The dash effect starts hidden; tryToDash shows it, and landing, reset and death hide it
        // again.
        ObjectHelper.SetActiveSelf(m_knightDashEffect.gameObject, false);
    }

    public override void Start()
    {
        base.Start();

        updateVanity();

        // m_state starts at NONE, so this goes through the setter and its RUNNING hook plays the
        // run animation and resets the flags.
        m_knightState = KnightState.STATE_RUNNING;
    }

    protected override void startRunHero()
    {
        
    }

    //============================================================
    // VANITY
    //============================================================
    public override void updateVanity()
    {
        // The selected costume id picks every animation name, e.g. costume 2 gives
        // knight_costume2_run_animation; the ground reception clip is stored in idleAnimation.
        int _styleIndex = HeroRegistry.Instance.KnightData.SelectedVanity.CostumeId;

        runningAnimation = "knight_costume" + _styleIndex + "_run_animation";
        m_jumpAnimationName = "knight_costume" + _styleIndex + "_jump_animation";
        fallAnimation = "knight_costume" + _styleIndex + "_fall_animation";
        idleAnimation = "knight_costume" + _styleIndex + "_ground_reception_animation";
        deathAnimation = "knight_costume" + _styleIndex + "_dead_surprise_animation";
        deathGroundAnimation = "knight_costume" + _styleIndex + "_dead_sliding_animation";
        LevelGlobals = "knight_costume" + _styleIndex + "_hit_animation";
        slideDeathAnimation = "knight_costume" + _styleIndex + "_dead_end_animation";


        // Keeps the dash effect's look in step with the same costume.
        m_knightDashEffect.updateVanity();
    }


    private void Update()
    {
        // Init and Finish skip everything, including baseUpdate; Dead still runs baseUpdate but
        // none of the knight logic.
        if (RunnerStateManager.CurrentState == RunnerStates.Init)
            return;

        if (RunnerStateManager.CurrentState == RunnerStates.Finish)
            return;

        baseUpdate();

        if (RunnerStateManager.CurrentState == RunnerStates.Dead)
            return;

        if (isMovementPaused)
            return;

        // The upward push is off unless a branch below turns it back on this frame, so releasing
        // the input or leaving JUMPING ends it by the next physics step.
        isDeathHandled = false;
        // Height above the launch point as a fraction of m_heightMax; e.g. 270 above with
        // m_heightMax 540 gives 0.5. The JUMPING branch and FixedUpdate's getForce both read it.
        lastSpeedSample = Mathf.Abs(runnerTransform.position.y - launchHeight) / m_heightMax;

        if (RunnerStateManager.CurrentState == RunnerStates.Transition)
        {
            // During transitions only the animation follows the vertical velocity, and no input is
            // read.
            manageAnimationsDuringTransitions();
            return;
        }

        // Records the first release after a jump starts; the flag stays set until landing, so a
        // later press can still dash.
        if (m_spaceMaintenedDurringJumpAvailable && !isTouching)
        {
            m_spaceMaintenedDurringJump = true;
        }


        switch (m_knightState)
        {
            case KnightState.STATE_RUNNING:
                {
                    if (isPressing && RunnerStateManager.CurrentState == RunnerStates.Play)
                    {
                        startJump();
                    }
                    AnimationController.playFootStepSound();
                }
                break;

            // Jumping is also allowed while the landing animation is still playing.
            case KnightState.STATE_RECEPTION:
                {
                    if (isPressing && RunnerStateManager.CurrentState == RunnerStates.Play)
                    {
                        startJump();
                    }
                }
                break;

            // Below the minimal height ratio the upward force keeps going regardless of input.
            // Above it, holding to full height tops the jump off with a computed velocity up to
            // m_jumpMaxHeight, while releasing before full height ends the boost.
            case KnightState.STATE_JUMPING:
                {
                    if (lastSpeedSample < m_minimalHeightRatio)
                    {
                        // Below the minimal ratio the push continues even with the input released,
                        // which gives every jump a minimum height.
                        isDeathHandled = true;
                    }
                    else
                    {
                        if (isTouching)
                        {
                            // Still below full height while held: keep pushing up this frame and
                            // stay in JUMPING.
                            if (lastSpeedSample < 1f)
                            {
                                isDeathHandled = true;
                                break;
                            }

                            // When full height is reached while held, the velocity is set so the
                            // knight coasts up to m_jumpMaxHeight, and the boost then stops.
                            setVerticalVelocity();
                            m_knightState = KnightState.STATE_JUMPING_MAX;
                        }
                        else
                        {
                            m_knightState = KnightState.STATE_JUMPING_MAX;
                        }

                        tryToDash();
                    }
                }
                break;

            case KnightState.STATE_JUMPING_MAX:
                {
                    // Once vertical velocity turns downward the knight starts falling. The
                    // rotation reset undoes any tilt, such as the 23 degrees set when a canon
                    // appears.
                    if (runnerRigidbody.velocity.y < 0)
                    {
                        m_knightState = KnightState.STATE_FALLING;

                        runnerTransform.rotation = Quaternion.identity;
                        playFallAnimation();
                    }
                    tryToDash();
                }
                break;

            case KnightState.STATE_FALLING:
            case KnightState.STATE_DASH:
                {
                    // The last airborne velocity is kept for enterRunningState, which compares its
                    // y against a threshold to decide on landing smoke.
                    restVelocity = runnerRigidbody.velocity;
                    tryToDash();
                }
                break;

            default:
                isDeathHandled = false;
                break;
        }

    }

    private void startJump()
    {
        // Stops a running playJumpReceptionAnimation so it cannot switch the state back to RUNNING
        // after the jump has begun.
        StopAllCoroutines();

        stopAnimations();

        m_knightState = KnightState.STATE_JUMPING;
        // launchHeight is the base of the height ratio that Update computes each frame.
        launchHeight = runnerTransform.position.y;

        // Turns the upward force on at once, so the next physics step pushes even before Update
        // runs again.
        isDeathHandled = true;
        isGrounded = false;
        m_spaceMaintenedDurringJumpAvailable = true;

        m_spaceMaintenedDurringJump = false;

        m_dashStarted = false;

        stopRunningFX();
        playJumpingFX();
    }

    private void FixedUpdate()
    {
        if (!RunnerStateManager.IsPlayableState())
            return;

        // Effect of gravity ////
        if (isDeathHandled)
        {
            // While the push is on, the force comes from the base getForce, which is given the
            // current height ratio.
            runnerRigidbody.AddForce(getForce(lastSpeedSample));
        }
        else if (m_dashStarted)
        {
            // After a dash, with the push off, a constant downward force of 500 on y is added
            // every physics step until landing, death or reset clears m_dashStarted.
            runnerRigidbody.AddForce(-new Vector3(0f, 500f, 0f));
        }
    }



    private void manageAnimationsDuringTransitions()
    {
        // Switches on m_state and writes it directly, so the enter and exit hooks do not run and
        // the animations are played here instead. A vertical velocity of 1 is the line between
        // rising and falling.
        switch (m_state)
        {
            case KnightState.STATE_RUNNING:
            case KnightState.STATE_FALLING:
                {
                    if (runnerRigidbody.velocity.y > 1)
                    {
                        m_state = KnightState.STATE_JUMPING;
                        playJumpingAnimation();
                    }
                }
                break;

            case KnightState.STATE_JUMPING:
            case KnightState.STATE_JUMPING_MAX:
                {
                    if (runnerRigidbody.velocity.y < 1)
                    {
                        playFallAnimation();
                        m_state = KnightState.STATE_FALLING;
                    }
                }
                break;
        }

    }

    public override void resetRunnerManager()
    {
        updateVanity();

        base.resetRunnerManager();

        // If the state is already RUNNING the setter does nothing, which is why m_dashStarted is
        // also cleared explicitly below.
        m_knightState = KnightState.STATE_RUNNING;            
        runnerCommon.smokeParticleRun.startEmitting();
        m_dashStarted = false;

        ObjectHelper.SetActiveSelf(m_knightDashEffect.gameObject, false);
    }

    protected override void enterRunningState()
    {
        isGrounded = true;

        if (RunnerStateManager.CurrentState != RunnerStates.Dead)
        {
            ObjectHelper.SetActiveSelf(m_knightDashEffect.gameObject, false);

            // When fallStartHeight exceeds 100 the knight plays the reception animation first;
            // otherwise it returns to running at once.
            if (fallStartHeight > 100F)
            {
                m_knightState = KnightState.STATE_RECEPTION;
                AnimationController.PlaySound(SoundEventNames.FxRunnerReception);

                StartCoroutine(playJumpReceptionAnimation());
            }
            else
            {
                m_knightState = KnightState.STATE_RUNNING;
                playRunningAnimation();
                startRunningFX();
                AnimationController.PlaySound(SoundEventNames.FxRunnerFootstep2);
            }

            // Landing smoke, with no horizontal drift, appears only after a fast enough fall,
            // judged from the velocity saved while falling.
            if (Mathf.Abs(restVelocity.y) > m_minimumVelocityForSmokeAtReception)
                runnerCommon.smokeParticleReception.startEmitting(false);
        }
    }

    //============================================================
    // JUMP
    //============================================================
    private System.Collections.IEnumerator playJumpReceptionAnimation()
    {
        stopAnimations();

        spriteAnimation.Play(idleAnimation, 0);
        runnerCommon.smokeParticleReception.startEmitting(true);

        // Waits frame by frame until the reception clip ends. Switching to RUNNING then plays the
        // run animation through the enter hook.
        while (spriteAnimation.IsPlaying(idleAnimation))
        {
            yield return null;
        }

        m_knightState = KnightState.STATE_RUNNING;
        startRunningFX();
    }

    private void playJumpingAnimation()
    {
        stopAnimations();
        // Jump poses are single frames of one clip: frame 0 while rising and frame 1 at the top.
        spriteAnimation.SetFrame(m_jumpAnimationName, 0);
    }

    private void playJumpingMaxAnimation()
    {
        stopAnimations();
        spriteAnimation.SetFrame(m_jumpAnimationName, 1);
    }

    //============================================================
    // CALLBACKS
    //============================================================
    protected override void onRunnerDeath()
    {
        base.onRunnerDeath();

        ObjectHelper.SetActiveSelf(m_knightDashEffect.gameObject, false);

        m_dashStarted = false;
        // DEAD falls into Update's default branch, so no jump or dash logic runs after death.
        m_knightState = KnightState.STATE_DEAD;
    }


    //============================================================
    // FX
    //============================================================
    private void startRunningFX()
    {
        runnerCommon.smokeParticleRun.startEmitting();
    }

    private void stopRunningFX()
    {
        runnerCommon.smokeParticleRun.stopEmitting();
    }

    public void playJumpingFX()
    {
        runnerCommon.smokeParticleJump.startEmitting();

        AnimationController.PlayNextJumpSound();
    }

    private void tryToDash()
    {
        // All three conditions must hold: pressing now, a release seen since the jump started, and
        // no dash yet in this jump.
        if (isPressing && m_spaceMaintenedDurringJump && !m_dashStarted)
        {
            m_dashStarted = true;
            ObjectHelper.SetActiveSelf(m_knightDashEffect.gameObject, true);
        
            // Reports one dash to the statistics hook.
            SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(brasatia.statistics.core.StatisticsEventType.KNIGHT_DASH, 1);
            SingletonMonoBehaviour<AudioManager>.Instance.Play(m_dashAudio, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
        }
    }

    private void setVerticalVelocity()
    {
        // The gravity magnitude is the negated y of runnerGravity, so downward gravity gives a
        // positive value.
        float gravity = -runnerGravity.Gravity.y;
        float heightDiff = runnerTransform.position.y - launchHeight;

        float height = m_jumpMaxHeight;

        Vector3 velocity = runnerRigidbody.velocity;
        // This is the speed needed to climb the remaining distance under gravity, from v squared
        // equals 2gh. For example, gravity 2000 with 100 left to climb gives sqrt(400000), about
        // 632.
        velocity.y = Mathf.Sqrt((height - heightDiff) * 2 * gravity);
        runnerRigidbody.velocity = velocity;
    }

    //============================================================
    // SPECIALS
    //============================================================
    protected override void myResurrectionFinished()
    {
        base.myResurrectionFinished();

        m_spaceMaintenedDurringJumpAvailable = false;
        m_spaceMaintenedDurringJump = false;
        m_dashStarted = false;

        // This direct write skips the enter hook, so the flags above are cleared by hand.
        m_state = KnightState.STATE_RUNNING;
    }

    protected override void myCanonAppearingCB()
    {
        base.myCanonAppearingCB();

        runnerTransform.rotation = Quaternion.Euler(0, 0, 23);
    }

    protected override void myCanonLaunchedCB(System.Action onCanonAnimFinished)
    {
        base.myCanonLaunchedCB(onCanonAnimFinished);

        // Direct write without hooks; Update's default branch then leaves the knight's jump logic
        // idle during the canon launch.
        m_state = KnightState.STATE_DEAD;
    }

    //============================================================
    // FOOTPRINT
    //============================================================
    public override void stopCurrentJump()
    {
        // Moving straight to JUMPING_MAX ends the boost, because only the JUMPING branch keeps the
        // upward force on. The jump animation frame is left unchanged.
        if (m_state == KnightState.STATE_JUMPING)
        {
            m_state = KnightState.STATE_JUMPING_MAX;
        }
    }

    public override brasatia.model.HeroType getHeroType()
    {
        return HeroType.KNIGHT;
    }
    #endregion
}
