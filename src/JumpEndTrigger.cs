/*
 * Ends a transition jump. When the runner enters, the trigger turns its collider off so it fires
 * once per enable, and sets the AfterTransition state.
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/Decors/JumpEndTrigger")]
public class JumpEndTrigger : TransitionJumpElement {
    private void OnEnable() {
        collider.enabled = true;
    }

    private void OnTriggerEnter(Collider iCollider) {
        if (!RunnerSingleton.HasCollidedWithRunner(iCollider)) {
            return;
        }
        // null is passed because activateElement here does not use the runner's transform.
        this.activateElement(null);
    }

    public override void activateElement(Transform runnerTransform) {
        collider.enabled = false;
        RunnerStateManager.SetState(RunnerStates.AfterTransition);
    }
}
