/*
 * Drives the runner's jump from one floor to the next when the runner touches this trigger. The
 * trigger turns its own collider off, puts the runner into the Transition state and stops it. It
 * then either loads decor textures and waits one frame before jumping, or jumps at once, depending
 * on the static JumpCount shared by every instance. The jump restores the runner's position and
 * applies an upward or downward force chosen from BlocLayout.blocIndex. It also re-enables the
 * custom gravity component, and can flip the sprite or restore runner colliders.
 */
using System.Collections;
using UnityEngine;

public class AnimationTransitionJump : TransitionJumpElement {
    /// <summary>
    /// Chosen when BlocLayout.blocIndex is 1; jumpForceDown is chosen when it is -1.
    /// </summary>
    public Vector3 jumpForceUp = new Vector3(5000f, 7000f, 0f);
    public Vector3 jumpForceDown = new Vector3(2000f, 3000f, 0f);
    /// <summary>
    /// Static, so it counts jumps across all instances; this class only increments it.
    /// </summary>
    public static int JumpCount = 0;
    public bool isRunnerOrientationChanging;
    public bool isReactivatingRunnerCollisions;
    /// <summary>
    /// Hides the inherited collider property with a field cached in Awake.
    /// </summary>
    private new Collider collider;

    private void Awake() {
        // Awake runs before OnEnable, so the cached collider is ready for the first enable.
        this.collider = base.collider;
    }

    private void OnEnable() {
        // activateElement turns the trigger off, so each enable re-arms it for one more
        // activation.
        this.collider.enabled = true;
    }

    private void OnTriggerEnter(Collider iCollider) {
        if (!RunnerSingleton.HasCollidedWithRunner(iCollider)) {
            return;
        }
        var runnerTransform = iCollider.transform;
        this.activateElement(runnerTransform);
    }

    public override void activateElement(Transform runnerTransform) {
        // Turned off first so further contacts during the jump cannot activate it again.
        this.collider.enabled = false;
        if (RunnerStateManager.CurrentState != RunnerStates.Transition) {
            RunnerStateManager.SetState(RunnerStates.Transition);
        }
        runnerTransform.rigidbody.velocity = Vector3.zero;
        // The first two jumps do heavy loading, so the jump waits one frame. The position is
        // captured now so endJumpLogic can put the runner back where it was when it touched the
        // trigger.
        if (AnimationTransitionJump.JumpCount == 0) {
            BlocLayout.activeFloor.CurrentDecor.loadDecorFirstTextures();
            base.StartCoroutine(this.wait1FrameBeforeEndJumpLogic(runnerTransform, runnerTransform.position));
        } else if (AnimationTransitionJump.JumpCount == 1) {
            BlocLayout.activeFloor.CurrentDecor.loadDecorSecondTextures();
            BlocLayout.activeFloor.loadBossAtlasIfNecessary();
            Shader.WarmupAllShaders();
            base.StartCoroutine(this.wait1FrameBeforeEndJumpLogic(runnerTransform, runnerTransform.position));
        } else {
            this.endJumpLogic(runnerTransform, runnerTransform.position);
        }
    }

    /// <summary>
    /// Captures the position as a value before yielding, so movement during the skipped frame is
    /// undone.
    /// </summary>
    private IEnumerator wait1FrameBeforeEndJumpLogic(Transform runnerTransform, Vector3 position) {
        yield return null;
        this.endJumpLogic(runnerTransform, position);
    }

    private void endJumpLogic(Transform runnerTransform, Vector3 position) {
        // Velocity is cleared again because the runner may have moved during the frame that was
        // waited.
        runnerTransform.rigidbody.velocity = Vector3.zero;
        runnerTransform.position = position;
        var pos = Vector3.zero;
        // Any blocIndex other than 1 or -1 leaves the force at zero.
        if (BlocLayout.blocIndex == 1) {
            pos = this.jumpForceUp;
        } else if (BlocLayout.blocIndex == -1) {
            pos = this.jumpForceDown;
        }
        // Both branches jump; later jumps first turn the gravity component off, and jumpRunner
        // turns it back on.
        if (AnimationTransitionJump.JumpCount == 0) {
            this.jumpRunner(runnerTransform.rigidbody, pos);
        } else {
            GameManager.Runner.GetComponent<BrasaTiaGravity>().enabled = false;
            this.jumpRunner(runnerTransform.rigidbody, pos);
        }
        // Incremented after the jump, so a count of 0 here still meant the first jump.
        AnimationTransitionJump.JumpCount++;
        // Flags set per instance in the inspector choose the optional sprite flip and collider
        // restore.
        if (this.isRunnerOrientationChanging) {
            runnerTransform.GetComponent<exSprite>().HFlip();
        }
        if (this.isReactivatingRunnerCollisions) {
            SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.reactiveRunnerColliders();
        }
        if (AnimationTransitionJump.JumpCount != 0) {
            SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.playReceptionSmoke(false);
        }
    }

    private void jumpRunner(Rigidbody rb, Vector3 iForce) {
        rb.velocity = Vector3.zero;
        // ForceMode.Force applies the vector as a force over one physics step, so the velocity it
        // gives depends on the body's mass and the fixed timestep.
        rb.AddForce(iForce, ForceMode.Force);
        GameManager.Runner.GetComponent<BrasaTiaGravity>().enabled = true;
        SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.AnimationController.PlayNextJumpSound();
    }
}
