/*
 * Shows and plays the stars animation when the runner enters the dead state. It stops and hides
 * them on resurrection, canon blast or intro, and also at start.
 */
using UnityEngine;
using brasatia.runner.states;

public class RunnerDeathStars : MonoBehaviour
{
    #region

    private exSpriteAnimation m_exSpriteAnimation;

    #endregion

    #region
    private void Awake()
    {
        m_exSpriteAnimation = GetComponent<exSpriteAnimation>();
    }

    private void Start()
    {
        disableStars();
    }

    private void OnEnable()
    {
        // Subscribes only while enabled, and OnDisable removes the handler, so a disabled object
        // gets no state callbacks.
        RunnerStateManager.onStateEnter += onStateEnter;
    }

    private void OnDisable()
    {
        RunnerStateManager.onStateEnter -= onStateEnter;
    }
    #endregion

    #region
    private void onStateEnter(RunnerState iRunnerState, object iParameter)
    {
        switch (iRunnerState.type)
        {
            case RunnerStateType.STATE_RESURRECTION:
            case RunnerStateType.STATE_CANONBLAST:
            case RunnerStateType.STATE_INTRO:
                disableStars();
                break;

            case RunnerStateType.STATE_DEAD:
                renderer.enabled = true;
                m_exSpriteAnimation.PlayDefault();
                break;
        }
    }

    private void disableStars()
    {
        m_exSpriteAnimation.Stop();
        renderer.enabled = false;
    }
    #endregion
}
