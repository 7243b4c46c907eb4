/*
 * Replaces the Rigidbody's built-in gravity with a configurable acceleration applied every physics
 * step. While the runner is in the transition state it swaps in a much stronger downward pull, and
 * it restores the previous value the next time Play is entered. The swap is driven by
 * RunnerStateManager.onStateEnter, which the component subscribes to only while it is enabled.
 */
using UnityEngine;
using brasatia.runner.states;

/// <summary>
/// Brasatia gravity script.
/// </summary>
public class BrasaTiaGravity : MonoBehaviour 
{
    [SerializeField]
    private Vector3 m_gravity = new Vector3(0, -9.81f, 0);// m/s2

    private Vector3 m_gravityCache;

    private Vector3 m_gravityTransition = new Vector3(0.0f, -5000f, 0.0f);

    private bool m_needGravityCache;

    /// <summary>
    /// Get or set the gravity.
    /// </summary>
    public Vector3 Gravity
    {
        get
        {
            return m_gravity;
        }
        set
        {
            m_gravity = value;
        }
    }
    
    private Rigidbody m_rigidbody;
    
    void Awake()
    {
        m_rigidbody = this.rigidbody;
        m_needGravityCache = false;
    }

    void OnEnable()
    {
		RunnerStateManager.onStateEnter += this.onStateEnter;
    }
    
    void OnDisable()
    {
		RunnerStateManager.onStateEnter -= this.onStateEnter;
    }
    
    void Start() 
    {
        m_rigidbody.useGravity = false;
    }

    void FixedUpdate() 
    {
        // ForceMode.Acceleration ignores the body's mass, so the body gets the full m_gravity pull
        // whatever it weighs.
        m_rigidbody.AddForce(m_gravity, ForceMode.Acceleration);
    }

    private void onStateEnter(RunnerState iRunnerState, object iParameter)
    {
        switch (iRunnerState.type)
        {
            case RunnerStateType.STATE_TRANSITION:
                m_gravityCache = m_gravity;
                m_gravity = m_gravityTransition;
                m_needGravityCache = true;
                break;
            case RunnerStateType.STATE_PLAY:
                // The flag limits restoration to Play entered after a transition, so entering Play
                // from any other state keeps the current gravity and the jump count.
                if (m_needGravityCache)
                {
                    m_gravity = m_gravityCache;
                    m_needGravityCache = false;
                    AnimationTransitionJump.JumpCount = 0;
                }
                break;
        }
    }

}
