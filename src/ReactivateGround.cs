/*
 * When the runner enters, turns its own trigger off until the next enable and turns the runner's
 * colliders back on.
 */
using UnityEngine;

public class ReactivateGround : TransitionJumpElement {
    private new Collider collider;

    private void Awake() {
        // Awake runs before OnEnable, so the cached collider is set before first use.
        this.collider = base.collider;
    }

    private void OnEnable() {
        this.collider.enabled = true;
    }

    private void OnTriggerEnter(Collider iCollider) {
        if (!RunnerSingleton.HasCollidedWithRunner(iCollider)) {
            return;
        }
        this.activateElement(null);
    }

    public override void activateElement(Transform runnerTransform) {
        this.collider.enabled = false;
        SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.reactiveRunnerColliders();
    }
}
