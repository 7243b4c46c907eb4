/*
 * Drives the archer runner through a per-frame state machine of running, jumping, top of jump,
 * hover, falling and dead, on top of BaseRunnerManager. Update first runs baseUpdate to read input
 * flags, then moves between states from isPressing, isTouching, the jump height ratio and vertical
 * velocity. Assigning currentState runs exit and enter hooks that start clips and sounds, while
 * coroutines chain each transition clip into its loop clip and are cancelled with
 * StopAllCoroutines. Hover lowers gravity to a fraction of the value captured in Start, and
 * FixedUpdate pushes the runner up while isDeathHandled is set. updateVanity must build the
 * costume clip names before any state plays a clip.
 */
using UnityEngine;
using System.Collections;
using System;
using brasatia;
using brasatia.model;
using brasatia.runner.states;

public class ArcherManager : BaseRunnerManager
{
    // -----------------------------------------------------------------------------------------
    #region Inner Class

    public enum ArcherState
    {
        /// <summary>
        /// STATE_NONE is the starting value, so the first assignment in Start always passes the
        /// setter's equality check and runs the running enter hook.
        /// </summary>
        STATE_NONE,
        STATE_RUNNING,
        STATE_JUMPING,
        STATE_JUMPING_MAX,
        STATE_HOVER, //kind of a jumping_max state, where the player press to keep jumping
        STATE_FALLING,
        STATE_DEAD
    }
    #endregion
    // -----------------------------------------------------------------------------------------
    #region Variables

    [SerializeField]
	ArcherTrailParticule mParticles;
    
    /// <summary>
    /// Multiplier on the gravity captured in Start while hovering; with 0.3 a gravity of (0,-100,0)
    /// becomes (0,-30,0).
    /// </summary>
    [SerializeField]
    float m_gravityAttenuation = 0.3f;

    /// <summary>
    /// Minimum seconds since m_timeWhenBeginJump before a touch may start a hover from the top of
    /// the jump or from falling.
    /// </summary>
    [SerializeField]
    float m_delayBeforeNextHover = 0.3f;

    private bool STATE_DEBUG = false;
    /// <summary>
    /// isTouching from the previous Update; in STATE_JUMPING_MAX a false here plus a true now marks
    /// a touch that began this frame.
    /// </summary>
    private bool m_jumpInputPreviousFrame = false;

    /// <summary>
    /// Set only when STATE_HOVER is entered, so the hover delay counts from the last hover start;
    /// before any hover it is 0.
    /// </summary>
    float m_timeWhenBeginJump;

    /// <summary>
    /// Baseline gravity used by startFlying to scale and by stopFlying and onRunnerDeath to
    /// restore.
    /// </summary>
    Vector3 m_initialGravity;
    /// <summary>
    /// Hover sound event set in Awake, played at each hover start and faded out when falling is
    /// entered.
    /// </summary>
    string m_jumpSping;

    string m_archer_costume_jump_animation = string.Empty;
    string m_archer_costume_jump_max_animation = string.Empty;
    string m_archer_costume_hover_animation = string.Empty;
    string m_archer_costume_jump_fall_transition_animation = string.Empty;
    string m_archer_costume_jump_hover_transition_animation = string.Empty;
    string m_archer_costume_hover_fall_transition_animation = string.Empty;
    string m_archer_costume_fall_hover_transition_animation = string.Empty;

    [UnityEngine.SerializeField]
    public ParticleEmitter m_trailParticle1;

    /// <summary>
    /// Rebuilds every costume clip name from the selected costume id, so id 2 gives
    /// archer_costume2_run_animation, then updates the trail texture; Start and resetRunnerManager
    /// call it before entering the running state so the enter hook plays this costume's clip.
    /// </summary>
    public override void updateVanity()
    {
        int skin = HeroRegistry.Instance.ArcherData.SelectedVanity.CostumeId;
        runningAnimation = "archer_costume" + skin +"_run_animation";
        m_archer_costume_jump_animation = "archer_costume"+skin+"_jump_animation";
        m_archer_costume_jump_max_animation = "archer_costume"+skin+"_jump_max_animation";
        fallAnimation = "archer_costume"+skin+"_fall_animation";
        idleAnimation = "archer_costume"+skin+"_ground_reception_animation";
        deathAnimation = "archer_costume"+skin+"_dead_surprise_animation";
        deathGroundAnimation = "archer_costume"+skin+"_dead_sliding_animation";
        LevelGlobals = "archer_costume"+skin+"_hit_animation";
        slideDeathAnimation = "archer_costume"+skin+"_dead_end_animation";
        m_archer_costume_hover_animation = "archer_costume"+skin+"_hover_animation";
        m_archer_costume_jump_fall_transition_animation = "archer_costume"+skin +"_jump_fall_transition_animation";
        m_archer_costume_jump_hover_transition_animation = "archer_costume"+skin+"_jump_hover_transition_animation";
        m_archer_costume_hover_fall_transition_animation = "archer_costume"+skin+"_hover_fall_transition_animation";
        m_archer_costume_fall_hover_transition_animation = "archer_costume"+skin+"_fall_hover_transition_animation";

        mParticles.updateVanity();
    }

    /// <summary>
    /// A different value runs the old state's exit hook, then the new state's enter hook, then
    /// stores it, so the enter hook still sees the old state in m_currentArcherState. Assigning the
    /// current state does nothing. Direct writes to m_currentArcherState elsewhere skip both hooks.
    /// </summary>
    ArcherState currentState
    {
        get { return m_currentArcherState; }
        set
        {
            if (m_currentArcherState == value)
            {
                if (STATE_DEBUG)
                {
                    Debug.Log("We did not set the archer state to : " + value + " because it is already this state !");
                }
                return;
            }
            if (STATE_DEBUG)
            {
                Debug.Log("-- Exit Archer :\t\t" + this.currentState + " --");
            }

            onArcherStateExit(m_currentArcherState);

            if (STATE_DEBUG)
            {
                Debug.Log("-- Enter Archer :\t\t" + value + " --");
            }

            onArcherStateEnter(value);
            
            m_currentArcherState = value;

            switch (m_currentArcherState)
            {
                // Records the hover start for the delay checks in Update.
                case ArcherState.STATE_HOVER:
                    m_timeWhenBeginJump = Time.time;
                    break;
            }

        }
    }

    /// <summary>
    /// Hover plays nothing here because Update starts a transition coroutine for it; falling fades
    /// the hover sound out over 0.05 seconds before the base falling hook runs.
    /// </summary>
    private void onArcherStateEnter(ArcherState iArcherState)
    {

        switch (iArcherState)
        {
            case ArcherState.STATE_RUNNING:
                playRunningAnimation();
                break;
            case ArcherState.STATE_JUMPING:
                playJumpingAnimation();
                break;
            case ArcherState.STATE_HOVER:
                break;
            case ArcherState.STATE_JUMPING_MAX:
                playJumpingMaxAnimation();
                break;
            case ArcherState.STATE_FALLING:
                SingletonMonoBehaviour<AudioManager>.Instance.FadeOut(m_jumpSping, 0.05f, true);
                onFallingStateEnter();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Falling is the only state with exit work.
    /// </summary>
    private void onArcherStateExit(ArcherState iArcherState)
    {
        switch (iArcherState)
        {
            case ArcherState.STATE_FALLING:
                onFallingStateExit();
                break;
            default:
                break;
        }
    }

    private ArcherState m_currentArcherState = ArcherState.STATE_NONE;
    /// <summary>
    /// Told the current state at the end of each Update that reaches the state switch.
    /// </summary>
    private ArcherDistanceTracker m_stateMachine = new ArcherDistanceTracker();

    #endregion
    // -----------------------------------------------------------------------------------------
    public override void Awake()
    {
        base.Awake();
        // Registers four jump sounds; PlayNextJumpSound in Update plays from this set.
        AnimationController.SetJumpClips(SoundEventNames.FxArcherJump1, 
			                                     SoundEventNames.FxArcherJump2, 
			                                     SoundEventNames.FxArcherJump3, 
			                                     SoundEventNames.FxArcherJump4);

        this.m_jumpSping = SoundEventNames.FxArcherHover;
    }

    // -----------------------------------------------------------------------------------------
    public override void Start()
    {
        base.Start();

        updateVanity();

        // Must follow updateVanity so the running enter hook plays this costume's run clip.
        currentState = ArcherState.STATE_RUNNING;

        activateTrails(false);

        runnerCommon.smokeParticleRun.startEmitting();
        m_initialGravity = runnerGravity.Gravity;

        CircleShape circleShape = GetComponent<CircleShape>();
        circleShape.center = new Vector3(-4,-34);
        circleShape.radius = 44;

    }

	protected override void startRunHero()
	{
		// Activates the trail object; emission stays off until a hover turns it on.
		ObjectHelper.SetActiveSelf(m_trailParticle1.gameObject, true); 
	}

    // -----------------------------------------------------------------------------------------
    void Update()
    {

        //do nothing while the run is initializing
        if (RunnerStateManager.CurrentState == RunnerStates.Init)
        {
            return;
        }

        //do nothing once the run is finished
        if (RunnerStateManager.CurrentState == RunnerStates.Finish)
        {
            return;
        }

        #region  -- Tactile Screen Input
        // Runs before the dead and paused checks, so base input handling continues while dead or
        // paused.
        baseUpdate();
        #endregion

        //disable control while dead
        if (RunnerStateManager.CurrentState == RunnerStates.Dead)
        {
            return;
        }

        if (isMovementPaused)
        {
            return;
        }

        // Cleared each frame and set again below only while the jump force should apply;
        // FixedUpdate pushes only when it is true.
        isDeathHandled = false;
        // Height ratio of the current jump: launchHeight 0, y 150 and m_heightMax 300 give 0.5;
        // FixedUpdate passes it to getForce.
        lastSpeedSample = Mathf.Abs(runnerTransform.position.y - launchHeight) / m_heightMax;

        if (RunnerStateManager.CurrentState == RunnerStates.Transition)
        {
            // During transitions only the clip follows vertical velocity; no state hooks or forces
            // are set.
            manageAnimationsDuringTransitions();
            //only manage animations during transitions
            return;
        }

        switch (currentState)
        {
            case ArcherState.STATE_RUNNING:
                //jump on input
                if (isPressing && RunnerStateManager.CurrentState == RunnerStates.Play)
                {
                    // Setting the state first plays the jump clip; launchHeight then fixes the
                    // reference for lastSpeedSample from the next frame.
                    currentState = ArcherState.STATE_JUMPING;
                    launchHeight = runnerTransform.position.y;

                    // Force starts this frame so FixedUpdate pushes right away.
                    isDeathHandled = true;

                    isGrounded = false;

                    //smoke
                    runnerCommon.smokeParticleRun.stopEmitting();
                    runnerCommon.smokeParticleJump.startEmitting();

                    //notify
                    AnimationController.PlayNextJumpSound();
                }

                // Runs every running frame, whether or not a jump started.
                AnimationController.playFootStepSound();
                break;

            // Force continues below m_minimalHeightRatio regardless of input; above it, force
            // continues only while the touch is held and the ratio is under 1. With a ratio of 0.6
            // and m_minimalHeightRatio 0.3, holding keeps pushing and releasing goes to
            // JUMPING_MAX, so jump height follows hold time.
            case ArcherState.STATE_JUMPING:
                //if height does not make run manager go slower than the slowest blimp, handle it
                if (lastSpeedSample < m_minimalHeightRatio)
                {
                    isDeathHandled = true;
                }
                else
                {
                    //after ground X% and before 100%
                    if (isTouching)
                    {
                        if (lastSpeedSample < 1f)
                        {
                            isDeathHandled = true;
                        }
                        else
                        {
                            //at the top of the jump
                            currentState = ArcherState.STATE_JUMPING_MAX;
                        }
                    }
                    else
                    {
                        //at the top of the jump
                        currentState = ArcherState.STATE_JUMPING_MAX;
                    }
                }
                break;

            case ArcherState.STATE_JUMPING_MAX:
                // A fresh touch starts a hover at once; a held or absent touch waits until
                // vertical velocity is zero or downward.
                if (!m_jumpInputPreviousFrame && isTouching)
				{
                    // Hover is refused during fast forward and within m_delayBeforeNextHover of
                    // the last hover start; a refused fresh touch is handled by the held branch
                    // from the next frame.
                    if ( (Time.time - m_timeWhenBeginJump > m_delayBeforeNextHover) && (RunnerStateManager.CurrentState.type!=RunnerStateType.STATE_FAST_FORWARD) )
                    {
                        currentState = ArcherState.STATE_HOVER;

                        // Zeroed before startFlying, so its halving has no effect on this path.
                        runnerRigidbody.velocity = Vector3.zero;

                        startFlying();
                        StartCoroutine(playHoverAnimationAfterJump());
                        activateTrails(true);

                        SingletonMonoBehaviour<AudioManager>.Instance.Play(m_jumpSping, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 0.7f);
                    }
                }
                else
                {
                    // At the apex no touch leads to falling, while a held touch leads to hover if
                    // the delay and fast forward checks pass, and otherwise the state stays here.
                    if (runnerRigidbody.velocity.y <= 0f)
                    {
                        if (!isTouching)
                        {
                            StartCoroutine(playFallAnimationAfterJump());
                            currentState = ArcherState.STATE_FALLING;
                        }
                        else if (Time.time - m_timeWhenBeginJump > m_delayBeforeNextHover && RunnerStateManager.CurrentState.type!=RunnerStateType.STATE_FAST_FORWARD)
                        {
                            StartCoroutine(playHoverAnimationAfterJump());
                            startFlying();
                            currentState = ArcherState.STATE_HOVER;
                            activateTrails(true);

                            SingletonMonoBehaviour<AudioManager>.Instance.Play(m_jumpSping, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 0.7f);
                        }
                    }
                }

                break;

            case ArcherState.STATE_HOVER:
                // Releasing ends the hover: gravity is restored and the pending hover transition
                // is stopped before the fall transition starts.
                if (!isTouching)
                {
                    stopFlying();
                    // Prevents a running hover transition from later playing the hover loop over
                    // the fall clip.
                    StopAllCoroutines();

                    currentState = ArcherState.STATE_FALLING;
                    StartCoroutine(playFallAnimationAfterHover());

                    activateTrails(false);
                }

                // Keeps the last airborne velocity; enterRunningState uses its y to choose the
                // landing sound.
                restVelocity = runnerRigidbody.velocity;
                break;

            case ArcherState.STATE_FALLING:
                // Touching again while falling restarts a hover under the same delay and fast
                // forward checks; unlike the apex path, velocity is only halved, not zeroed.
                if (isTouching && (Time.time - m_timeWhenBeginJump > m_delayBeforeNextHover) && RunnerStateManager.CurrentState.type!=RunnerStateType.STATE_FAST_FORWARD)
                {
                    startFlying();
                    currentState = ArcherState.STATE_HOVER;
                    activateTrails(true);

                    StopAllCoroutines();

                    StartCoroutine(playHoverAnimationAfterFall());

                    SingletonMonoBehaviour<AudioManager>.Instance.Play(m_jumpSping, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 0.7f);
                }

                restVelocity = runnerRigidbody.velocity;
                break;

            default:
                // NONE and DEAD apply no force.
                isDeathHandled = false;
                break;
        }
        // Stored after the switch so the next frame can tell a new touch from a held one.
        m_jumpInputPreviousFrame = isTouching;
        m_stateMachine.OnArcherStateChanged(m_currentArcherState);
    }

    /// <summary>
    /// Normalize gravity scale to the one desired while hovering
    /// </summary>
    void startFlying()
    {
        // Gravity (0,-100,0) with attenuation 0.3 becomes (0,-30,0), and a velocity of (10,-8,0)
        // becomes (5,-4,0).
        runnerGravity.Gravity = m_gravityAttenuation * m_initialGravity;
        runnerRigidbody.velocity = 0.5f * runnerRigidbody.velocity;
    }

    void stopFlying()
    {
        runnerGravity.Gravity = m_initialGravity;
    }

    // -----------------------------------------------------------------------------------------
    void FixedUpdate()
    {
        // The force uses the ratio from the latest Update, so the push depends on the current
        // height.
        if (!RunnerStateManager.IsPlayableState())
            return;

        if (isDeathHandled)
            runnerRigidbody.AddForce(getForce(lastSpeedSample));
    }

    /// <summary>
    /// Writes m_currentArcherState directly, so no hooks run; a rise faster than 1 shows the jump
    /// clip, and a slower climb or a descent shows the fall clip.
    /// </summary>
    private void manageAnimationsDuringTransitions()
    {
        switch (m_currentArcherState)
        {
            case ArcherState.STATE_RUNNING:
            case ArcherState.STATE_FALLING:
                //if we are not previously in jumping state and velocity is positive, by force play the jump animation
                if (runnerRigidbody.velocity.y > 1f)
                {
                    m_currentArcherState = ArcherState.STATE_JUMPING;
                    playJumpingAnimation();
                }
                break;
            case ArcherState.STATE_JUMPING:
            case ArcherState.STATE_JUMPING_MAX:
                if (runnerRigidbody.velocity.y < 1f)
                {
                    playFallAnimation();
                    m_currentArcherState = ArcherState.STATE_FALLING;
                }
                break;
            default:
                break;
        }
    }

    // -----------------------------------------------------------------------------------------
    #region Transitions
    public override void resetRunnerManager()
    {
        // Costume names are rebuilt before the base reset and before the running state plays its
        // clip.
        updateVanity();

        base.resetRunnerManager();

        currentState = ArcherState.STATE_RUNNING;

        runnerCommon.smokeParticleRun.startEmitting();
    }

    /// <summary>
    /// On landing, hover gravity, trails and transition coroutines are cleared, then the last
    /// airborne vertical speed picks the sound: restVelocity.y of -12 against a threshold of 8
    /// plays the reception sound with smoke.
    /// </summary>
    protected override void enterRunningState()
    {
        isGrounded = true;

        currentState = ArcherState.STATE_RUNNING;

        //smoke
        runnerCommon.smokeParticleRun.startEmitting();

        //Flying trails
        activateTrails(false);

        // Stops any transition coroutine that would otherwise replace the run clip after landing.
        StopAllCoroutines();
        stopAnimations();

        stopFlying();

        //draw running animation
        spriteAnimation.Play(runningAnimation);

        if (Mathf.Abs(restVelocity.y) > m_minimumVelocityForSmokeAtReception)
        {
            runnerCommon.smokeParticleReception.startEmitting(true);
            AnimationController.PlaySound(SoundEventNames.FxRunnerReception);
        }
        else
        {
            AnimationController.PlaySound(SoundEventNames.FxRunnerFootstep2);
        }
    }

    private void playJumpingAnimation()
    {
        stopAnimations();
        spriteAnimation.Play(m_archer_costume_jump_animation);
    }

    private void playJumpingMaxAnimation()
    {
        stopAnimations();
        spriteAnimation.Play(m_archer_costume_jump_max_animation);
    }

    /// <summary>
    /// Plays the transition clip, polls each frame until it stops, then plays the loop clip; the
    /// three coroutines below follow the same pattern, and StopAllCoroutines ends them before a
    /// stale loop clip plays.
    /// </summary>
    IEnumerator playFallAnimationAfterJump()
    {
        stopAnimations();

        spriteAnimation.Play(m_archer_costume_jump_fall_transition_animation);
        while (spriteAnimation.IsPlaying(m_archer_costume_jump_fall_transition_animation))
        {
            yield return null;
        }

        spriteAnimation.Play(fallAnimation);
    }

    IEnumerator playHoverAnimationAfterJump()
    {
        stopAnimations();

        spriteAnimation.Play(m_archer_costume_jump_hover_transition_animation);
        while (spriteAnimation.IsPlaying(m_archer_costume_jump_hover_transition_animation))
        {
            yield return null;
        }

        spriteAnimation.Play(m_archer_costume_hover_animation);
    }

    IEnumerator playFallAnimationAfterHover()
    {
        stopAnimations();

        spriteAnimation.Play(m_archer_costume_hover_fall_transition_animation);
        while (spriteAnimation.IsPlaying(m_archer_costume_hover_fall_transition_animation))
        {
            yield return null;
        }

        spriteAnimation.Play(fallAnimation);
    }

    IEnumerator playHoverAnimationAfterFall()
    {
        stopAnimations();

        spriteAnimation.Play(m_archer_costume_fall_hover_transition_animation);
        while (spriteAnimation.IsPlaying(m_archer_costume_fall_hover_transition_animation))
        {
            yield return null;
        }

        spriteAnimation.Play(m_archer_costume_hover_animation);
    }

    protected override void playFallAnimation()
    {
        stopAnimations();
        spriteAnimation.Play(fallAnimation);
    }

    protected override void onRunnerDeath()
    {
        base.onRunnerDeath();
        
        // Restores normal gravity in case death happens during a hover.
        runnerGravity.Gravity = m_initialGravity;    

        currentState = ArcherState.STATE_DEAD;

        activateTrails(false);
    }

    protected override void myResurrectionFinished()
    {
        base.myResurrectionFinished();
        // Direct write skips the enter hook, so no run clip is started here.
        m_currentArcherState = ArcherState.STATE_RUNNING;
    }

    protected override void myCanonAppearingCB()
    {
        // Resets rotation and shifts the runner before the base callback, then shows frame 2 of
        // the jump clip, paused.
        runnerTransform.rotation = Quaternion.Euler(0, 0, 0);
        runnerTransform.position += new Vector3(34, -22, 0);
        base.myCanonAppearingCB();

        spriteAnimation.Play(m_archer_costume_jump_animation);
        spriteAnimation.SetFrame(m_archer_costume_jump_animation, 2);
        spriteAnimation.Pause(); 
    }

    protected override void myCanonLaunchedCB(Action onCanonAnimFinished)
    {
        base.myCanonLaunchedCB(onCanonAnimFinished);
        // Direct write skips hooks; Update's switch then only clears isDeathHandled for DEAD.
        m_currentArcherState = ArcherState.STATE_DEAD;
    }

    /// <summary>
    /// Forcing JUMPING_MAX ends the jump force from the next frame; a hover still needs a fresh
    /// touch or the apex.
    /// </summary>
    public override void stopCurrentJump()
    {
        //To avoid start hovering after power tap in flight
        if(m_currentArcherState == ArcherState.STATE_JUMPING) {
            m_currentArcherState = ArcherState.STATE_JUMPING_MAX;
        }
    }

    public override HeroType getHeroType()
    {
        return HeroType.ARCHER;
    }

    /// <summary>
    /// Only toggles emission; the trail object itself is activated in startRunHero.
    /// </summary>
    private void activateTrails(bool iEnable)
    {
        m_trailParticle1.emit = iEnable;
    }

    #endregion
}
