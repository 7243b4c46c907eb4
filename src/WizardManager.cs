/*
 * Drives the wizard hero with its own state machine (running, flying, falling, reception, dead) on
 * top of the base runner's states. Each Update reads RunnerStateManager's state and the isPressing
 * and isTouching flags: pressing on the ground takes off, holding touch keeps flying, releasing
 * starts a fall, and touching again while falling resumes flight. Update sets isDeathHandled while
 * flight is held, and FixedUpdate turns that flag into steady upward force. Landing arrives
 * through the enterRunningState override, while resurrection, cannon and transition code write
 * _wizardState directly and so skip the enter and exit hooks.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using brasatia.model;

public class WizardManager : BaseRunnerManager
{
	public enum WizardState
	{
		STATE_NONE,
		STATE_RUNNING,
		STATE_FLYING,
		STATE_FALLING,
		STATE_RECEPTION,
		STATE_DEAD
	}

	[SerializeField] private WizardTrailParticle wizardTrailParticle = null;
	
	// References
	private ParticleEmitter _trailParticle;

	// debug
	private bool _debug = false;
	
	// character states
	private WizardState _wizardState;
	/// <summary>
	/// Assigning the current value does nothing, so hooks never fire twice for one state. Otherwise
	/// the old state's exit hook runs, then the new state's enter hook, and only then is the field
	/// written, so both hooks still see the old state.
	/// </summary>
	private WizardState wizardState
	{
		set
		{
			if(_wizardState == value)
			{
				if(_debug)
				{
					Debug.Log("We did not set the wizard state to : " + value + " because it is already this state !" );
				}
				return;
			}
	
			if(_debug)
			{
				Debug.Log("-- Exit Wizard :		" + _wizardState + " --");
			}
	
			onWizardStateExit(_wizardState);
			
			if(_debug)
			{
				Debug.Log("-- Enter Wizard :		" + value + " --");
			}
	
			onWizardStateEnter(value);
			
			_wizardState = value;
		}
		get
		{
			return _wizardState;
		}
	}
	
	void onWizardStateEnter(WizardState iWizardState)
	{
		switch(iWizardState)
		{
		case WizardState.STATE_RUNNING:
			playRunningAnimation();
			break;
		}
	}
	
	/// <summary>
	/// Only leaving STATE_FALLING has an action, so every setter path out of a fall, including
	/// death, runs onFallingStateExit.
	/// </summary>
	void onWizardStateExit(WizardState iWizardState)
	{
		switch(iWizardState)
		{
		case WizardState.STATE_FALLING:
			onFallingStateExit();
			break;
		}
	}
	
	// Animations name
	private string _flyAnimationName= string.Empty;
	private string _maxHeightAnimationName= string.Empty;
	
	
	// audio
	private string _flySFX;

	private WizardFlightTracker flightTracker = new WizardFlightTracker();

	public override void Awake()
	{
		base.Awake();
		
		_trailParticle = (ParticleEmitter)wizardTrailParticle.GetComponent<ParticleEmitter>();
		_flySFX = SoundEventNames.FxWizardFly;
		
		AnimationController.SetJumpClips(SoundEventNames.FxWizardJump1, SoundEventNames.FxWizardJump2, SoundEventNames.FxWizardJump3, SoundEventNames.FxWizardJump4);
	}

	public override void Start()
	{
		base.Start();
		
		updateVanity();
		
		// updateVanity runs first so the animation-name fields hold costume-specific names before
		// the running state's enter hook plays an animation.
		wizardState = WizardState.STATE_RUNNING;
		
		// particles
		
		runnerCommon.smokeParticleRun.startEmitting();
		
		CircleShape	circleShape = GetComponent<CircleShape>();
		circleShape.center = new Vector3(-3, -28);
		circleShape.radius = 45;
	}
	
	protected override void startRunHero()
	{
		ObjectHelper.SetActiveSelf(wizardTrailParticle.gameObject, true);
	}

	public override void updateVanity()
	{
		int outfit = HeroRegistry.Instance.WizardData.SelectedVanity.CostumeId;
		// Each name embeds the costume id, so CostumeId 2 gives wizard_costume2_run_animation. The
		// hit clip name goes into LevelGlobals.
		runningAnimation = "wizard_costume"+outfit+"_run_animation";
		fallAnimation = "wizard_costume"+outfit+"_fall_animation";
		idleAnimation = "wizard_costume"+outfit+"_ground_reception_animation";
		deathAnimation = "wizard_costume"+outfit+"_dead_surprise_animation";
		deathGroundAnimation = "wizard_costume"+outfit+"_dead_sliding_animation";
		slideDeathAnimation = "wizard_costume"+outfit+"_dead_end_animation";
		LevelGlobals = "wizard_costume"+outfit+"_hit_animation";
		_flyAnimationName="wizard_costume"+outfit+"_fly_animation";
		_maxHeightAnimationName="wizard_costume"+outfit+"_jump_max_animation";
		
		wizardTrailParticle.updateVanity();
	}
	
	private void OnEnable()
	{
		activateTrails(false);
	}
	
	private void OnDisable()
	{
		activateTrails(false);
	}

	// Update is called once per frame
	private void Update ()
	{
		// Init and Finish skip even baseUpdate. Dead runs baseUpdate and then stops, and a
		// movement pause stops at the same point.
		if( RunnerStateManager.CurrentState == RunnerStates.Init )
		{
			return;
		}
		
		if( RunnerStateManager.CurrentState == RunnerStates.Finish )
		{
			return;
		}
		
		baseUpdate();

		if( RunnerStateManager.CurrentState == RunnerStates.Dead )
		{
			return;
		}

		if( isMovementPaused )
		{
			return;
		}
		
		// Cleared each frame before the state logic. Only a held flight or a resumed flight sets
		// it again, and FixedUpdate reads it to apply thrust.
		isDeathHandled = false;
		
		if( RunnerStateManager.CurrentState == RunnerStates.Transition )
		{
			manageAnimationsDuringTransitions();
			return;
		}else 
		{
			switch(wizardState)
			{
				case WizardState.STATE_RUNNING:
				case WizardState.STATE_RECEPTION:
					// transition Ground to jump
				
					if(isPressing && RunnerStateManager.CurrentState == RunnerStates.Play)
					{
						stopAnimations();
						
						// Cancels a pending reception or animation coroutine, which would
						// otherwise later force the state back to running or replay an animation
						// over the flight.
						StopAllCoroutines();
	
						wizardState = WizardState.STATE_FLYING;
	
						// init flying jump

						launchHeight = runnerTransform.position.y; 
						peakHeight = launchHeight + m_heightMax; 
						// landingHeight is just the absolute value of m_heightMax: a launch at 50
						// with m_heightMax 200 gives peak 250 and landingHeight 200.
						landingHeight = Mathf.Abs( peakHeight - launchHeight );

						runnerRigidbody.AddForce(m_impulse * Vector3.up, ForceMode.Force);

						isGrounded = false;

						spriteAnimation.Play(_flyAnimationName);

						runnerCommon.smokeParticleRun.stopEmitting();

						AnimationController.PlayNextJumpSound();

						playFlyingFX();
					}
				
					AnimationController.playFootStepSound();
					break;
				case WizardState.STATE_FLYING:
				
					if( RunnerStateManager.CurrentState != RunnerStates.Play )
					{
						isDeathHandled = false;
						
						stopFlyingFX();
						
						return;
					}
					
					// Height gained as a fraction of landingHeight: being 100 above the launch
					// point with landingHeight 200 gives 0.5.
					lastSpeedSample = Mathf.Abs(runnerTransform.position.y - launchHeight) / landingHeight;
	
					if( isTouching )
					{
						isDeathHandled = true;
	
						runnerRigidbody.velocity = runnerRigidbody.velocity * 0.95f;

						activateTrails(true);
					}else 
					{
	
						startFall();
						
					}
					// Saved each flying or falling frame. enterRunningState compares its y with
					// m_minimumVelocityForSmokeAtReception to choose the landing effect.
					restVelocity = runnerRigidbody.velocity;
					
					break;
				case WizardState.STATE_FALLING:

					if( RunnerStateManager.CurrentState != RunnerStates.Play )
					{
						return;
					}
					
					if( isTouching )
					{
						// Setting the state first runs onFallingStateExit before the speed is
						// halved and the flight animation is queued.
						wizardState = WizardState.STATE_FLYING;
						
						runnerRigidbody.velocity = runnerRigidbody.velocity * 0.5f;

						activateTrails(true);
						
						isDeathHandled = true;

						StartCoroutine(flyAgainAnimationCoroutine());
						
						playFlyingFX();
						
					}else 
					{
						isDeathHandled = false;
						
						activateTrails(false);
					}
					
					restVelocity = runnerRigidbody.velocity;
					
					break;

				default:
					isDeathHandled = false;
					activateTrails(false);
					break;
			}
		 }
		
		// Called on every frame that reaches this point, with the current state, not only when the
		// state changes. The transition path returns before this call.
		flightTracker.OnWizardStateChanged(_wizardState);
	}

	/// <summary>
	/// Shared by Update on release and by stopCurrentJump. onFallingStateEnter is called explicitly
	/// because the enter hook has no falling case.
	/// </summary>
	private void startFall()
	{
		isDeathHandled = false;
		
		runnerRigidbody.velocity = runnerRigidbody.velocity * 0.7f;

		wizardState = WizardState.STATE_FALLING;
		
		onFallingStateEnter();

		StartCoroutine(fallAnimationCoroutine());

		stopFlyingFX();
	}

	/// <summary>
	/// Thrust is applied once per physics step from the flag Update last set, so its strength
	/// follows the held flight rather than the frame rate.
	/// </summary>
	void FixedUpdate()
	{
		if( !RunnerStateManager.IsPlayableState() )
		{
			return;
		}
		
		
		if( isDeathHandled )
		{
			runnerRigidbody.AddForce(m_impulse * Vector3.up);
		}
	}

	/// <summary>
	/// Vertical speed above 1 switches to flying, and speed below 1 switches to falling. A speed of
	/// exactly 1 leaves either state as it is, and reception and dead states are not touched.
	/// </summary>
	private void manageAnimationsDuringTransitions()
	{
		switch( _wizardState )
		{
			case WizardState.STATE_RUNNING:
			case WizardState.STATE_FALLING:
				if(runnerRigidbody.velocity.y>1)
				{
					spriteAnimation.Play(_flyAnimationName);
					
					_wizardState = WizardState.STATE_FLYING;
				}
				break;
			
			case WizardState.STATE_FLYING:
				if(runnerRigidbody.velocity.y<1)
				{
					playFallAnimation();
					
					_wizardState = WizardState.STATE_FALLING;
				}
				break;
		}

	}

	public override void resetRunnerManager()
	{
		// updateVanity runs before the base reset, and the state is set to running afterwards. If
		// the wizard is already running, the enter hook does not fire.
		updateVanity();
		base.resetRunnerManager();
		
		wizardState = WizardState.STATE_RUNNING;
	
		// particles
		
		runnerCommon.smokeParticleRun.startEmitting();
		
		// sounds
		AudioManager.Instance.Stop(_flySFX);
	}
	
	protected override void enterRunningState()
	{
		if( _wizardState == WizardState.STATE_FLYING )
		{
			// A landing signalled while the flight is still held is ignored, so the wizard keeps
			// flying.
			if( isPressing || isTouching )
			{
				return;
			}
		}

		isGrounded = true;

		if( RunnerStateManager.CurrentState != RunnerStates.Dead )
		{
			// A fall that began above 100 plays the reception animation first (fallStartHeight
			// 150, for example). A fall from 100 or less goes straight to running.
			if( fallStartHeight > 100f )
			{
				wizardState = WizardState.STATE_RECEPTION;
				
				StartCoroutine(playJumpReceptionAnimation());
			}else 
			{
				wizardState = WizardState.STATE_RUNNING;
				
				runnerCommon.smokeParticleRun.startEmitting();
			}
			
			if(Mathf.Abs(restVelocity.y) > m_minimumVelocityForSmokeAtReception)
			{
				runnerCommon.smokeParticleReception.startEmitting(true);
				
				AnimationController.PlaySound(SoundEventNames.FxRunnerReception);
			}else
			{
				AnimationController.PlaySound(SoundEventNames.FxRunnerFootstep2);
			}
		}
	}
	
	protected override void onRunnerDeath()
	{
		base.onRunnerDeath();

		AudioManager.Instance.Stop(_flySFX);

		
		_trailParticle.emit = false;
		
		wizardState = WizardState.STATE_DEAD;
	}

	/// <summary>
	/// Waits one frame at a time until the max-height clip ends, then plays the fall clip.
	/// StopAllCoroutines on a take-off cuts it short.
	/// </summary>
	IEnumerator fallAnimationCoroutine()
	{
		spriteAnimation.Play(_maxHeightAnimationName);
			
		while(spriteAnimation.IsPlaying(_maxHeightAnimationName))
		{
			yield return null;
		}
			
		spriteAnimation.Play(fallAnimation);
	}
	
	IEnumerator flyAgainAnimationCoroutine()
	{
		spriteAnimation.Play(_maxHeightAnimationName);
		
		while(spriteAnimation.IsPlaying(_maxHeightAnimationName))
		{
			yield return null;
		}
		
		spriteAnimation.Play(_flyAnimationName);
	}

	IEnumerator playJumpReceptionAnimation()
	{
		stopAnimations();

		spriteAnimation.Play(idleAnimation);
		
		while(spriteAnimation.IsPlaying(idleAnimation))
		{
			yield return null;
		}
		
		wizardState = WizardState.STATE_RUNNING;
		
		runnerCommon.smokeParticleRun.startEmitting();

	}
	
	private void playFlyingFX()
	{
		// vfx
		activateTrails(true);
		
		// sfx
		if( AudioManager.Instance.IsPlaying(_flySFX) )
		{
			// Stopped first when already playing, so every take-off restarts the loop from its
			// start.
			AudioManager.Instance.Stop(_flySFX);
		}
		AudioManager.Instance.Play(_flySFX, AudioManager.AudioClipMode.LOOP, AudioManager.AudioClipType.SOUND, 1f);
		
		runnerCommon.smokeParticleJump.stopEmitting();
	}
	
	private void stopFlyingFX()
	{
		// vfx
		activateTrails(false);
		
		// sfx
		AudioManager.Instance.FadeOut(_flySFX, 0.25f, false);
	}
	
	protected override void myResurrectionFinished()
	{
		base.myResurrectionFinished();
		
		_wizardState = WizardState.STATE_RUNNING;
	}
	
	protected override void myCanonAppearingCB()
	{
		runnerTransform.rotation = Quaternion.Euler(0, 0, 0);
		
		base.myCanonAppearingCB();
		
		runnerTransform.position = runnerTransform.position + new Vector3(34f, -22, 0);
		
		spriteAnimation.Play(fallAnimation);
		spriteAnimation.SetFrame(fallAnimation, 0);
		spriteAnimation.Pause();
	}
	
	protected override void myCanonLaunchedCB(Action onCanonAnimFinished)
	{
		base.myCanonLaunchedCB(onCanonAnimFinished);

		_wizardState = WizardState.STATE_DEAD;
	}

	private void activateTrails( bool iEnable )
	{
		if( _trailParticle != null )
		{
			_trailParticle.emit = iEnable;
		}
		if( wizardTrailParticle != null )
		{
			wizardTrailParticle.enabled = iEnable;
		}
	}
	
	public override void stopCurrentJump()
	{
		if( _wizardState == WizardState.STATE_FLYING )
		{
			startFall();
		}
	}

    public override HeroType getHeroType()
    {
        return HeroType.WIZARD;
    }
}
