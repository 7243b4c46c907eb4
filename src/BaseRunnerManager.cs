/*
 * Base runner behaviour: a per-frame step reads input, lets UI touches win, runs the death
 * slide-out and then game over, resurrection or canon, advances the active speed computer and
 * moves the runner along x. Speed comes from a swappable RunnerSpeedComputer, which can be the
 * accelerating baseline (optionally wrapped by a multiplier), a constant one, a decaying one after
 * death or a canon launch, or a distance-driven one for headstart and fast forward. After those
 * effects it returns to baseSpeedComputer. baseSpeedComputer is only assigned in
 * resetRunnerManager, so that reset must run before any of those restores. State changes arrive
 * through onStateEnter/onStateExit, and ground contact through onCollisionEnter/onCollisionExit.
 * Boosts are kept in activeBoosts and sent to enable/disable handlers keyed by their exact runtime
 * type, while subclasses supply the hero-specific start, jump stop, vanity and hero type.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using brasatia.game.manager;
using brasatia.model;
using brasatia.runner.speed;
using brasatia.runner.states;
using brasatia.statistics.core;
using brasatia.statistics.mission.missions.description;

public abstract partial class BaseRunnerManager : MonoBehaviour
{
	/// <summary>
	/// Receives fever mode on/off and supplies the x where the last group ends, used to delay
	/// removing the fever visual.
	/// </summary>
	public EntityIntervalSystem intervalSystem;
	[SerializeField]
	protected float m_heightMax = 230;
	[SerializeField]
	protected float m_impulse = 1000;
	[SerializeField]
	protected Vector3 m_runnerGravity = new Vector3(0, -2200, 0);
	[SerializeField]
	protected float m_minimalHeightRatio = 0.5f;
	[SerializeField]
	float runnerSpeed = 0;
	[SerializeField]
	float runnerMaxSpeed = 0;
	[SerializeField]
	float speedIncreaseFactor = 12;
	[SerializeField]
	float m_speedReduceFactor = 0.2f;
	[SerializeField]
	float m_speedThresholdForEndDeathAnimation = 40;
	[SerializeField]
	protected float m_minimumVelocityForSmokeAtReception = 100;

	///
	/// Handle to the current runner speed computer
	///
	public brasatia.runner.speed.RunnerSpeedComputer SpeedComputer
	{
		get
		{
			return speedComputer;
		}
		private set
		{
			speedComputer = value;
		}
	}

	RunnerCollisionController collisionController;
	AcceleratingSpeedComputer acceleratingSpeedComputer;
	/// <summary>
	/// Speed source restored after headstart, fast forward and resurrection, and told to adjust
	/// after a Transition. It is only set by resetRunnerManager.
	/// </summary>
	brasatia.runner.speed.RunnerSpeedComputer baseSpeedComputer;
	protected RunnerCommon runnerCommon;

	/// <summary>
	/// Both positions are captured in Awake and restored by resetRunnerManager.
	/// </summary>
	Vector3 initialPosition;
	Vector3 initialFollowRunnerPosition;

	protected Transform runnerTransform;
	protected exSpriteAnimation spriteAnimation;
	protected BrasaTiaGravity runnerGravity;

	/// <summary>
	/// True between an enter and an exit collision with runnerCommon.runnerGround.
	/// </summary>
	protected bool isGrounded = false;

	/// <summary>
	/// State var used when the state is State.FALLING
	/// </summary>
	protected float fallStartHeight = 0;

	protected Vector3 restVelocity;

	protected Rigidbody runnerRigidbody;

	protected float landingHeight;

	ConsumableHeadstart headstart;
	GameObject potionXP;
	GameObject resurrection;

	RaycastHit uiRaycastHit;
	protected string runningAnimation;
	protected string fallAnimation;
	protected string idleAnimation;
	protected string deathAnimation;
	protected string deathGroundAnimation;
	protected string slideDeathAnimation;
	/// <summary>
	/// Animation name played by the death coroutine when the runner dies while airborne.
	/// </summary>
	protected string LevelGlobals;
	/// <summary>
	/// Refreshed only while menu interactions are enabled, and forced false when the touch lands on
	/// a UI-layer collider.
	/// </summary>
	protected bool isPressing;
	protected bool isTouching;

	protected float launchHeight, peakHeight;

	protected bool isDeathHandled = false;

	protected float lastSpeedSample;
	/// <summary>
	/// Keeps the slide and ground death animations from restarting once the slide animation has
	/// played; reset on resurrection, canon launch and reset.
	/// </summary>
	protected bool isDeathAnimationPlayed;
	/// <summary>
	/// Request flags set by resurrectionRequested/canonRequested and read only when the death slide
	/// has finished.
	/// </summary>
	protected bool wantsResurrection;
	protected bool wantsCanon;

	/// <summary>
	/// Makes the fall sound and the bounce removal happen only on the first ground contact after
	/// death or a canon launch.
	/// </summary>
	protected bool hasLanded;

	protected Vector3 deathGravity;

	protected ConsumableCanon activeCanon;

	/// <summary>
	/// Stops the game-over coroutine from starting again while the finished-slide branch keeps
	/// running each frame; cleared on every state entry.
	/// </summary>
	bool isGameOverScheduled = false;

	/// <summary>
	/// While true, the speed computer is not updated and the runner does not advance.
	/// </summary>
	protected bool isMovementPaused = false;

	bool isInvincible = false;
	/// <summary>
	/// Boosts currently applied; kill scans it for one that prevents death.
	/// </summary>
	private List<BoostEffect> activeBoosts = new List<BoostEffect>();

	brasatia.runner.speed.RunnerSpeedComputer speedComputer;
	FootstepSounds animationController;

	protected abstract void startRunHero();

	public abstract void updateVanity();

	public abstract void stopCurrentJump();

	public abstract HeroType getHeroType();
	
	private FeverModeAnim feverModeAnim;

	public RunnerCommon Runner
	{
		get {return runnerCommon;}
	}

	public float RunnerSpeed
	{
		get {return runnerSpeed;}
	}

	/// <summary>
	/// Is the character in contact with ground ?
	/// </summary>
	public bool IsGrounded
	{
		get
		{
			return isGrounded;
		}
	}

	public FootstepSounds AnimationController
	{
		get
		{
			return animationController;
		}
		private set
		{
			animationController = value;
		}
	}

	protected void onFallingStateEnter()
	{
		fallStartHeight = runnerTransform.position.y;
	}

	protected void onFallingStateExit()
	{
	}

	/// <summary>
	/// StopAllCoroutines cancels every coroutine on this component, including the death animation,
	/// slow motion and game-over coroutines.
	/// </summary>
	protected virtual void playFallAnimation()
	{
		stopAnimations();
		StopAllCoroutines();

		spriteAnimation.Play(fallAnimation);
	}

	protected void playRunningAnimation()
	{
		stopAnimations();
		StopAllCoroutines();

		spriteAnimation.Play(runningAnimation);
	}

	/// <summary>
	/// Caches the sibling components and the start positions, then installs the accelerating
	/// computer as the first speed source. RunnerCommon and its followRunner must exist on the
	/// object.
	/// </summary>
	public virtual void Awake()
	{
		runnerTransform = transform;
		initialPosition = runnerTransform.position;
		spriteAnimation = GetComponent<exSpriteAnimation>();
		runnerGravity = GetComponent<BrasaTiaGravity>();

		collisionController = GetComponent<RunnerCollisionController>();

		runnerCommon = GetComponent<RunnerCommon>();

		AnimationController = new FootstepSounds(spriteAnimation);

		initialFollowRunnerPosition = runnerCommon.followRunner.position;

		this.isMovementPaused = false;
		// Death gravity is twice the default 2200 downward pull.
		this.deathGravity = 4400 * Vector3.down;

		acceleratingSpeedComputer = new AcceleratingSpeedComputer(runnerSpeed, runnerMaxSpeed, speedIncreaseFactor, m_speedReduceFactor);
		SpeedComputer = acceleratingSpeedComputer;
	}

	public virtual void Start()
	{
		runnerRigidbody = runnerTransform.rigidbody;

		landingHeight = -1;
		peakHeight = -1;
		runnerGravity.Gravity = m_runnerGravity;

		isDeathHandled = false;
		lastSpeedSample = -1;

		hasLanded = false;
	}

	/// <summary>
	/// Turns on the particle, shadow and star objects, then hands over to the hero-specific start.
	/// </summary>
	public void startRun()
	{
		// Enable all render and animations
		ObjectHelper.SetActive(runnerCommon.smokeParticleRun.gameObject, true);
		ObjectHelper.SetActiveSelf(runnerCommon.smokeParticleJump.gameObject, true);
		ObjectHelper.SetActiveSelf(runnerCommon.smokeParticleReception.gameObject, true);
		ObjectHelper.SetActiveSelf(runnerCommon.smokeParticleDeath.gameObject, true);
		ObjectHelper.SetActiveSelf(runnerCommon.coinParticleEmitter.gameObject, true);
		ObjectHelper.SetActiveSelf(runnerCommon.characterShadow.gameObject, true);
		ObjectHelper.SetActiveSelf(runnerCommon.deathStars.gameObject, true);
		startRunHero();
	}

	/// <summary>
	/// Shared per-frame step for subclasses. The order is: skip Init, read input, drop UI touches,
	/// handle death slide-out, advance speed, skip Transition/Finish, then move.
	/// </summary>
	protected void baseUpdate()
	{
		if (RunnerStateManager.CurrentState == RunnerStates.Init)
		{
			return;
		}

		// Disable interaction if required.
		if (SingletonMonoBehaviour<MenuInterfaceManager>.Instance.areInteractionEnabled())
		{
			// Input flags come out true only in a playable state; elsewhere they are false.
			bool ignoreInput = RunnerStateManager.IsPlayableState();
			isPressing = ignoreInput && InputManager.IsPressed();
			isTouching = ignoreInput && InputManager.IsTouched();
		}

		// UI prority raycast
		if (isPressing || isTouching)
		{
			// A press over a UI-layer collider is cancelled, so tapping a button does not also act
			// on the runner.
			bool hit = UICamera.Raycast(InputManager.GetTouchPosition(), out uiRaycastHit);
			if (hit && uiRaycastHit.collider.gameObject.layer == LayerManager.UILayer)
			{
				isPressing = false;
				isTouching = false;
			}
		}

		if (RunnerStateManager.CurrentState == RunnerStates.Dead || RunnerStateManager.CurrentState == RunnerStates.CanonBlast)
		{
			// The slide animation plays when the decaying speed falls under
			// m_speedThresholdForEndDeathAnimation.
			if (!isDeathAnimationPlayed && SpeedComputer.getCurrentSpeed() < m_speedThresholdForEndDeathAnimation)
			{
				spriteAnimation.Play(slideDeathAnimation);
				isDeathAnimationPlayed = true;
			}

			if (isGrounded)
			{
				// A vertical velocity under 15 counts as settled on the ground, which triggers the
				// touchdown sound.
				if (System.Math.Abs(runnerRigidbody.velocity.y) < 15)
				{
					AnimationController.PlayTouchdownSound();
				}
			}

			// Once speed falls under velocityThresholdGameOver, a resurrection request wins over a
			// canon request, and game over is scheduled only if neither was made.
			if (isSlidingFinished())
			{
				if (wantsResurrection)
				{
					RunnerStateManager.SetState(RunnerStates.Resurrection);
				}
				else if (wantsCanon)
				{
					RunnerStateManager.SetState(RunnerStates.CanonBlast);
					isGameOverScheduled = false;
				}
				else if (!isGameOverScheduled)
				{
					isGameOverScheduled = true;
					isDeathHandled = false;
					runnerCommon.smokeParticleDeath.stopEmitting();
					SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.HERO_DEAD, 1);
					StartCoroutine(waitAndShowGameOverCoroutine());
				}

			}
			else
			{
				AnimationController.FadeTouchdownSound(SpeedComputer.getCurrentSpeed());
			}
		}

		// The speed computer still advances in Transition and Finish; only the position update is
		// skipped.
		if (!isMovementPaused)
		{
			SpeedComputer.update();
		}

		if (RunnerStateManager.CurrentState == RunnerStates.Transition)
		{
			return;
		}

		if (RunnerStateManager.CurrentState == RunnerStates.Finish)
		{
			return;
		}

		if (!isMovementPaused)
		{
			// Moves along +x by speed times frame time, for example 1000 × 0.02 s = 20 units per
			// frame.
			runnerTransform.position += SpeedComputer.getCurrentSpeed() * Time.deltaTime * Vector3.right;
		}
	}

	///
	/// Used to test the limit for the end of game slicing.
	///
	public bool isSlidingFinished()
	{
		return SpeedComputer.getCurrentSpeed() < runnerCommon.velocityThresholdGameOver;
	}

	IEnumerator waitAndShowGameOverCoroutine()
	{
		// WaitForSeconds uses scaled time, and time scale is restored to 1 before LevelManager is
		// told the game ended.
		yield return new WaitForSeconds(1.2f);

		Time.timeScale = 1;
		SingletonMonoBehaviour<LevelManager>.Instance.onGameFinished();
	}

	/// <summary>
	/// Drops time scale to 0.05 and shakes the camera. The white panel's alpha goes from start to
	/// final over the first half of the step and back over the second half. step grows by
	/// fixedDeltaTime/iDuration per frame, so the length is counted in frames: with 0.02 and 0.2 it
	/// rises 0.1 per frame and ends after about 10 frames.
	/// </summary>
	IEnumerator slowMotionEffectCoroutine(float iDuration, float iStartTransparencyValue, float iFinalTransparencyValue)
	{
		// Activate the white background
		ObjectHelper.SetActive(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.panelWhiteBackground.gameObject, true);
		Time.timeScale = 0.05f;
		GameManager.CameraFollow.startCameraTrembling(0.2f);
		
		float step = 0;
		while (step < 1)
		{
			if (step < 0.5f)
			{
				changeWhiteBackgroundAlpha(Mathf.Lerp(iStartTransparencyValue, iFinalTransparencyValue, 2 * step));
			}
			else
			{
				changeWhiteBackgroundAlpha(Mathf.Lerp(iFinalTransparencyValue, iStartTransparencyValue, 2 * step - 1));
			}

			step += Time.fixedDeltaTime / iDuration;
			yield return null;
		}

		Time.timeScale = 1;
		// Deactivate the white background
		ObjectHelper.SetActive(SingletonMonoBehaviour<MenuInterfaceManager>.Instance.panelWhiteBackground.gameObject, false);
	}

	void changeWhiteBackgroundAlpha(float iAlpha)
	{
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.panelWhiteBackground.alpha = iAlpha;
	}

	protected virtual void enterRunningState()
	{
	}

	/// <summary>
	/// Ground contact only matters outside Finish. A live runner enters running; a dead or
	/// canon-blasted one is set upright, swaps run smoke for death smoke and shows the ground death
	/// pose.
	/// </summary>
	public void onCollisionEnter(Collision iCollision)
	{
		if (RunnerStateManager.CurrentState == RunnerStates.Finish)
		{
			return;
		}

		if (iCollision.gameObject == runnerCommon.runnerGround.gameObject)
		{
			isGrounded = true;

			if (RunnerStateManager.CurrentState != RunnerStates.Dead && RunnerStateManager.CurrentState != RunnerStates.CanonBlast)
			{
				enterRunningState();
			}
			else
			{
				// Reset rotation.
				runnerTransform.rotation = Quaternion.identity;

				runnerCommon.smokeParticleRun.stopEmitting();
				runnerCommon.smokeParticleDeath.startEmitting();

				if (!hasLanded)
				{
					AnimationController.PlayFallSound();
					(runnerCommon.runnerGround.GetComponent<BoxCollider>() as BoxCollider).material.bounciness = 0f;
				}

				// If the slide animation has already played, it is left running.
				if (!isDeathAnimationPlayed)
				{
					stopAnimations();
					spriteAnimation.Play(deathGroundAnimation);
				}

				hasLanded = true;
			}
		}
	}

	public void onCollisionExit(Collision iCollision)
	{
		if (iCollision.gameObject == runnerCommon.runnerGround.gameObject)
		{
			isGrounded = false;
		}
	}

	///
	/// Restore the normal state for the runner.
	///
	public virtual void resetRunnerManager()
	{
		Runner.runnerCollisionDetector.reset();
		SingletonMonoBehaviour<RunnerCollisionDetector>.Instance.addCollidingEntity(GetComponent<CircleShape>(), "OnRunnerTriggerEnter", "OnRunnerTriggerExit");
		Time.timeScale = 1;

		reactiveRunnerColliders();
		GetComponent<exSprite>().scale = Vector2.one;

		runnerRigidbody.isKinematic = false;
		runnerRigidbody.velocity = Vector3.zero;
		runnerGravity.Gravity = m_runnerGravity;
		runnerGravity.enabled = true;
		runnerCommon.spriteRunner.color = Color.white;

		runnerCommon.followRunner.position = initialFollowRunnerPosition;

		iTween.Stop(gameObject);
		// The runner is placed 50 units below its Awake position.
		runnerTransform.position = initialPosition - new Vector3(0, 50, 0);
		runnerTransform.rotation = Quaternion.identity;
		acceleratingSpeedComputer.ResetToInitialSpeed();
		baseSpeedComputer = acceleratingSpeedComputer;

		// The debug super-fast mode wraps the base computer, so every later restore to
		// baseSpeedComputer keeps the multiplier.
		if (SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.superFastMode)
		{
			baseSpeedComputer = new SpeedMultiplierComputer(baseSpeedComputer, SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.superFastFactor);
		}

		SpeedComputer = baseSpeedComputer;
		(runnerCommon.runnerGround.GetComponent<BoxCollider>() as BoxCollider).material.bounciness = 0f;
		isDeathAnimationPlayed = false;
		runnerCommon.smokeParticleDeath.stopEmitting();
		spriteAnimation.Play(runningAnimation);
		collisionController.enabled = false;
		hasLanded = false;

		isMovementPaused = false;
		isInvincible = false;
		activeBoosts.Clear();
		deleteConsummableEffect();
		cleanupBoosts();
	}

	/// <summary>
	/// Only SpeedComputer changes, so a later restore still returns to baseSpeedComputer.
	/// </summary>
	public void setConstantSpeedForRun(float speed)
	{
		SpeedComputer = new ConstantSpeedComputer(speed);
	}

	void deleteConsummableEffect()
	{
		if (headstart != null)
		{
			Destroy(headstart.gameObject);
			headstart = null;
		}

		if (potionXP != null)
		{
			Destroy(potionXP);
			potionXP = null;
		}

		if (activeCanon != null)
		{
			Destroy(activeCanon.gameObject);
			activeCanon = null;
		}

		if (resurrection != null)
		{
			// Its coroutines are stopped first because Destroy only takes effect at the end of the
			// frame.
			resurrection.GetComponent<ConsumableResurrection>().StopAllCoroutines();
			Destroy(resurrection);
			resurrection = null;
		}
	}

	protected void stopAnimations()
	{
		spriteAnimation.Stop();
	}

	public void pauseRunnerMovement()
	{
		isMovementPaused = true;
		spriteAnimation.Pause();
	}

	public void resumeRunnerMovement()
	{
		isMovementPaused = false;
		spriteAnimation.Resume();
	}

	///
	/// Callback use when the runner dies.
	///
	protected virtual void onRunnerDeath()
	{
		stopAnimations();
		StopAllCoroutines();

		StartCoroutine(playRunnerDeadCoroutineAnimation());

		(runnerCommon.runnerGround.GetComponent<BoxCollider>() as BoxCollider).material.bounciness = 0.8f;

		StartCoroutine(slowMotionEffectCoroutine(0.2f, 0.16f, 0.8f));

		runnerGravity.Gravity = deathGravity;
	}

	/// <summary>
	/// A grounded death plays deathAnimation to its end, then swaps smoke and shows
	/// deathGroundAnimation. An airborne death plays the LevelGlobals animation, and the ground
	/// pose follows on landing in onCollisionEnter.
	/// </summary>
	IEnumerator playRunnerDeadCoroutineAnimation()
	{
		AnimationController.PlayJumpSound(isGrounded);

		if (isGrounded)
		{
			spriteAnimation.Play(deathAnimation);
			while (spriteAnimation.IsPlaying(deathAnimation))
			{
				yield return null;
			}

			runnerCommon.smokeParticleRun.stopEmitting();
			runnerCommon.smokeParticleDeath.startEmitting();
			spriteAnimation.Play(deathGroundAnimation);
			yield return null;
		}
		else
		{
			spriteAnimation.Play(LevelGlobals);
		}
	}

	public void reactiveRunnerColliders()
	{
		// Active the footer detection.
		ObjectHelper.SetActive(runnerCommon.followRunner.gameObject, true);
		// Raises the follow object by one virtual screen height per bloc index, for example index
		// 2 with height 640 adds 1280.
		runnerCommon.followRunner.position += new Vector3(0, BlocLayout.blocIndex * UIManager.VirtualScreenSize.y, 0);
	}

	public void onStateEnter(RunnerState iRunnerState)
	{
		switch (iRunnerState.type)
		{
			case RunnerStateType.STATE_TRANSITION:
				// Disable the footer.
				ObjectHelper.SetActive(runnerCommon.followRunner.gameObject, false);
				break;
			case RunnerStateType.STATE_DEAD:
				stopAnimations();
				AnimationController.ResetTouchdownFlag();
				onRunnerDeath();
				// The current speed is read before the replacement, so the decay starts from the
				// speed at the moment of death and the current height.
				SpeedComputer = new DecayingSpeedComputer(SpeedComputer.getCurrentSpeed(), transform.position.y);
				break;
		}
		// Every state entry clears the game-over guard, including entering Resurrection or
		// CanonBlast.
		isGameOverScheduled = false;
	}

	public void onStateExit(RunnerState iRunnerState)
	{
		switch (iRunnerState.type)
		{
			case RunnerStateType.STATE_TRANSITION:
				runnerGravity.Gravity = m_runnerGravity;
				// Leaving a Transition restores normal gravity and lets the base computer correct
				// its speed.
				baseSpeedComputer.adjustSpeedAfterTransition();
				break;
		}
	}

	/// <summary>
	/// Returns the same vector for any x, for example m_impulse 1000 gives (0, 1000, 0).
	/// </summary>
	protected Vector3 getForce(float x)
	{
		Vector3 force = m_impulse * Vector3.up;

		// At the moment jump is not dependent from height.

		return force;
	}

	public void generateSparkEffect()
	{
		GameObject obj = (GameObject) Instantiate(runnerCommon.guardHitSparkEffectPrefab);
		obj.transform.parent = runnerTransform;
		// The spark becomes a child of the runner, offset 58 right, 51 down and 1 toward the
		// camera.
		obj.transform.position = runnerTransform.position + new Vector3(58, -51, -1);
		obj.GetComponent<ParticleEmitter>().emit = true;
	}

	public void playReceptionSmoke(bool iHorizontalSpeed)
	{
		runnerCommon.smokeParticleReception.startEmitting(iHorizontalSpeed);
	}

	public void startPotionXP()
	{
		potionXP = (GameObject) Instantiate(runnerCommon.potionXPPrefab);
	}

	public void startResurrection()
	{
		// The prefab is spawned at the runner's x, with y raised by BlocLayout.BlocY from the
		// prefab's own y, and the prefab's z.
		Vector3 resurrectionPrefabCompensationPosition = new Vector3(runnerTransform.position.x, runnerCommon.resurrectionPrefab.transform.position.y + BlocLayout.BlocY, runnerCommon.resurrectionPrefab.transform.position.z);
		GameObject resurrectionPrefab = (GameObject) Instantiate(runnerCommon.resurrectionPrefab, resurrectionPrefabCompensationPosition, Quaternion.identity);
		// Children start inactive while the root is active, leaving ConsumableResurrection to
		// reveal them.
		ObjectHelper.SetActiveChildren(resurrectionPrefab, false);
		ObjectHelper.SetActiveSelf(resurrectionPrefab, true);
		ConsumableResurrection resurrectionComponent = resurrectionPrefab.GetComponent<ConsumableResurrection>();
		resurrectionComponent.ResurrectionEffectFinishedCB = myResurrectionFinished;
		resurrectionComponent.ResurrectionGlobalDurationFinishedCB = () => { };
		resurrection = resurrectionComponent.gameObject;

		// The runner hangs still with gravity off and run smoke stopped until
		// myResurrectionFinished turns gravity back on.
		runnerRigidbody.velocity = Vector3.zero;
		runnerGravity.enabled = false;
		this.Runner.smokeParticleRun.stopEmitting();

		SingletonMonoBehaviour<AudioManager>.Instance.FadeVolume(SoundEventNames.MusicGameplay, 0.3f, 0.5f);
	}

	/// <summary>
	/// Undoes the death setup (gravity, speed source, animation, bounciness, flags), returns to
	/// Play and grants 3 s of invincibility.
	/// </summary>
	protected virtual void myResurrectionFinished()
	{
		runnerGravity.enabled = true;
		runnerGravity.Gravity = m_runnerGravity;
		SpeedComputer = baseSpeedComputer;
		playRunningAnimation();
		(runnerCommon.runnerGround.GetComponent<BoxCollider>() as BoxCollider).material.bounciness = 0f;
		isDeathAnimationPlayed = false;
		wantsResurrection = false;
		RunnerStateManager.SetState(RunnerStates.Play);
		setInvincible(3);
		MPause.RestartGamePlayMusic(0.7f);
	}

	public void startCanon(System.Action onCanonAnimFinished)
	{
		runnerGravity.enabled = false;
		// The canon appears 287 units above the runner in its local space and 10 deeper in z.
		Vector3 canonPosition = runnerTransform.TransformPoint(new Vector3(0, 287, 10));
		GameObject canon = (GameObject) Instantiate(runnerCommon.canonPrefab, canonPosition, Quaternion.identity);
		activeCanon = canon.GetComponent<ConsumableCanon>();
		activeCanon.CanonAppearingCB = myCanonAppearingCB;
		activeCanon.CanonLaunchedCB = () => { myCanonLaunchedCB(onCanonAnimFinished); };

		runnerRigidbody.velocity = Vector3.zero;
	}
	
	protected virtual void myCanonAppearingCB()
	{
		// Determine to compensation grapple position
		Vector3 grappleCorretionVector = activeCanon.transform.TransformPoint(new Vector3(-270, -184, -6)); 
		grappleCorretionVector.z = GameManager.Runner.position.z;
		GameManager.Runner.position = grappleCorretionVector;
	}

	/// <summary>
	/// Runs the caller's callback first, then launches with 3000 downward gravity, a 150 upward
	/// impulse and a 5000 decaying speed. This restarts the Dead/CanonBlast slide-out that ends
	/// when speed falls under the game-over threshold.
	/// </summary>
	protected virtual void myCanonLaunchedCB(System.Action onCanonAnimFinished)
	{
		onCanonAnimFinished();
		runnerGravity.enabled = true;
		runnerGravity.Gravity = 3000 * Vector3.down;

		runnerRigidbody.AddForce(new Vector3(0, 150, 0), ForceMode.Impulse);

		SpeedComputer = new DecayingSpeedComputer(5000, transform.position.y);
		wantsCanon = false;
		hasLanded = false;
		isDeathAnimationPlayed = false;
		AnimationController.ResetTouchdownFlag();
	}

	public void startHeadstart()
	{
		// A headstart covers one floor width and needs no completion action.
		float distance = BlocLayout.activeFloor.FloorWidth;
		System.Action onFinish = () => {};
		startHeadstartEffect(distance, onFinish, true);
	}

	///
	/// @param distancePx       [in] distance to reach in pixel
	/// @param onFinshedAction  [in] callback
	/// @param isHeadStart      [in] true if it is the effect of a healstart power-up, else false
	///
	void startHeadstartEffect(float distancePx, System.Action onFinshedAction, bool isHeadStart)
	{
		// Cancels any jump in progress first, then picks parameters. Headstart stops obstacle
		// generation, sets the accelerating computer to 1050 and uses 1500 and 3000. Fast forward
		// uses 150 and 2000 with the current speed as reference.
		stopCurrentJump();

		float accelatationStageSpeed;
		float accelerationStageFactor;
		float referenceSpeed;
		if (isHeadStart)
		{
			BlocLayout.activeFloor.stopObstacleGeneration();
			accelatationStageSpeed = 1500;
			referenceSpeed = 1050;
			acceleratingSpeedComputer.SetCurrentSpeed(referenceSpeed);
			accelerationStageFactor = 3000;
		}
		else
		{
			accelatationStageSpeed = 150;
			accelerationStageFactor = 2000;
			referenceSpeed = SpeedComputer.getCurrentSpeed();
		}

		// The distance computer starts from the current speed. When the distance is covered it
		// calls resumPlayState, which returns to Play and baseSpeedComputer before running
		// onFinshedAction.
		DistanceSpeedComputer headStartContainer = new DistanceSpeedComputer(transform, accelatationStageSpeed, accelerationStageFactor, distancePx, SpeedComputer.getCurrentSpeed(), 9000, referenceSpeed, () => { resumPlayState(onFinshedAction); });
		SpeedComputer = headStartContainer;
		RunnerStateManager.SetState(new FastForwardState(isHeadStart));
		headstart = ConsumableHeadstart.start(runnerCommon.headStartPrefab, headStartContainer, isHeadStart);
	}

	private void resumPlayState(System.Action additionalAction)
	{
		RunnerStateManager.SetState(RunnerStates.Play);
		SpeedComputer = baseSpeedComputer;

		additionalAction();
	}

	public void resurrectionRequested()
	{
		wantsResurrection = true;
	}

	public void canonRequested()
	{
		wantsCanon = true;
	}

	/// <summary>
	/// The flag is cleared by the invincibility component's callback when the duration ends.
	/// </summary>
	void setInvincible(float duration)
	{
		isInvincible = true;
		runnerCommon.runnerInvicibility.startInvicibility(duration, () => {isInvincible = false;});
	}

	/// <summary>
	/// Returns whether the runner died. Invincibility (own or debug) ignores the hit. Any active
	/// boost whose canKillRunner() is false absorbs it and grants 2.5 s of invincibility, but stays
	/// in activeBoosts. Otherwise the Dead state is set and HERO_DYING is reported.
	/// </summary>
	public bool kill(EnemyObject enemyType)
	{
		if (isInvincible || SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.isRunnerInvincible)
		{
			return false;
		}
		
		bool hasShield = activeBoosts.Exists((BoostEffect x) => {return !x.canKillRunner();});
		if (hasShield)
		{
			setInvincible(2.5f);
			return false;
		}

		RunnerStateManager.SetState(RunnerStates.Dead);
		SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.HERO_DYING, enemyType, 1);
		return true;
	}

	void cleanupBoosts()
	{
		if (feverModeAnim != null)
		{
			Destroy(feverModeAnim.gameObject);
		}
	}

	delegate void DisableBoostHandler(BoostEffect boostEffect, bool immediate);

	/// <summary>
	/// Removes the boost from the list, then dispatches on its exact runtime type. A type not in
	/// the map, including a subclass, throws after it has already been removed.
	/// </summary>
	public void disableBoostVisual(BoostEffect boostEffect, bool immediate)
	{
		activeBoosts.Remove(boostEffect);
		Dictionary<System.Type, DisableBoostHandler> handlers = new Dictionary<System.Type, DisableBoostHandler>();
		handlers.Add(typeof(ShieldEffect), disableShieldEffect);
		handlers.Add(typeof(CoinMagnetEffect), disableCoinMagnetEffect);
		handlers.Add(typeof(FastForwardEffect), disableFastForwardEffect);
		handlers.Add(typeof(FeverModeEffect), disableFeverModeEffect);
		DisableBoostHandler disableBoost;
		if (!handlers.TryGetValue(boostEffect.GetType(), out disableBoost))
		{
			throw new System.Exception("Unknown boost effect : " + boostEffect.GetType());
		}

		disableBoost(boostEffect, immediate);
	}

	/// <summary>
	/// An immediate disable destroys the fever visual. Otherwise the visual fades once the runner's
	/// x reaches the end of the last group, measured at this call.
	/// </summary>
	void disableFeverModeEffect(BoostEffect boostEffect, bool immediate)
	{
		intervalSystem.enableFeverMode(false);
		if (immediate)
		{
			Destroy(feverModeAnim.gameObject);
		}
		else
		{
			// Disable the fever mode motion blur at the end of last super group in the interval system;
			float endOfLastGroupX = intervalSystem.getEndOfLastGroupX();
			feverModeAnim.makeDisappear(() => {return transform.position.x >= endOfLastGroupX;});
		}
	}

	void disableFastForwardEffect(BoostEffect boostEffect, bool immediate)
	{
		// A fast forward that ends normally leaves 2.5 s of invincibility.
		if (!immediate)
		{
			setInvincible(2.5f);
		}
	}

	void enableCoinMagnetEffect(BoostEffect boostEffect)
	{
		// Coins inside the magnet circle get the enter message and fly to the runner.
		CoinMagnetEffect coinMagnetEffect = (CoinMagnetEffect) boostEffect;
		// Coins inside the magnet circle are reported through the listed trigger messages.
		Runner.coinMagnetCollider.radius = coinMagnetEffect.radius;
		SingletonMonoBehaviour<RunnerCollisionDetector>.Instance.addCollidingEntity(Runner.coinMagnetCollider, "OnCoinMagnetTriggerEnter", "OnCoinMagnetTriggerExit");
		Runner.coinMagnetAnim.setup(coinMagnetEffect.radius);
	}

	void disableCoinMagnetEffect(BoostEffect boostEffect, bool immediate)
	{
		SingletonMonoBehaviour<RunnerCollisionDetector>.Instance.removeCollidingEntity(Runner.coinMagnetCollider);
		Runner.coinMagnetAnim.stop(immediate);
	}

	void disableShieldEffect(BoostEffect boostEffect, bool immediate)
	{
		ShieldEffect shieldEffect = (ShieldEffect) boostEffect;
		Runner.protectionShieldVisual.stop(immediate, shieldEffect.IsConsumed);
	}

	public void activateBoostEffect(BoostEffect boostEffect)
	{
		applyBoost(boostEffect);
	}

	/// <summary>
	/// The boost is added to activeBoosts before dispatch, so an unknown type throws while it is
	/// still in the list.
	/// </summary>
	void applyBoost(BoostEffect boostEffect)
	{
		activeBoosts.Add(boostEffect);
		Dictionary<System.Type, System.Action<BoostEffect>> handlers = new Dictionary<System.Type, System.Action<BoostEffect>>();
		handlers.Add(typeof(ShieldEffect), enableShieldEffect);
		handlers.Add(typeof(CoinMagnetEffect), enableCoinMagnetEffect);
		handlers.Add(typeof(FastForwardEffect), enableFastForwardEffect);
		handlers.Add(typeof(FeverModeEffect), enableFeverModeEffect);
		System.Action<BoostEffect> enableBoost;
		if (!handlers.TryGetValue(boostEffect.GetType(), out enableBoost))
		{
			throw new System.Exception("Unknown boost effect : " + boostEffect.GetType());
		}

		enableBoost(boostEffect);
	}

	void enableFeverModeEffect(BoostEffect obj)
	{
		// Fever mode in the interval system starts only when the fever animation reports back, not
		// at this call.
		FeverModeAnim feverMode = FeverModeAnim.start(runnerCommon.feverModePrefab, GameManager.CameraFollow.CameraTransform, () => {intervalSystem.enableFeverMode(true);});
		feverModeAnim = feverMode;
	}

	void enableFastForwardEffect(BoostEffect obj)
	{
		FastForwardEffect fastForwardEffect = (FastForwardEffect) obj;
		// The distance in meters is cast to int before conversion, so 12.7 m becomes 12 m of
		// pixels. Finish is called when the dash completes.
		startHeadstartEffect(DistanceConverter.DistanceMetersToPixels((int) fastForwardEffect.distance), () => {fastForwardEffect.Finish();}, false);
	}

	void enableShieldEffect(BoostEffect boostEffect)
	{
		Runner.protectionShieldVisual.start();
	}
}
