/*
 * Base for transition pieces that react when activated with the runner's transform; callers pass
 * null where a piece ignores it.
 */
using UnityEngine;

public abstract class TransitionJumpElement : MonoBehaviour {
    public abstract void activateElement(Transform runnerTransform);
}
