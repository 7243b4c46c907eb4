/*
 * Spawns pairs of smoke emitters behind the runner while it slides after death. Once started,
 * Update acts only in the Dead runner state and while the runner is grounded. It emits a new pair
 * every m_timeBetweenTwoEmits seconds while the speed stays above m_speedThreshold, and destroys
 * the current pair once the speed drops.
 */
using UnityEngine;

public class SmokeParticleDeath : MonoBehaviour
{
    #region

    [SerializeField] private GameObject m_smokeParticleEmitter1Prefab = null;
    [SerializeField] private GameObject m_smokeParticleEmitter2Prefab = null;
    [SerializeField] private BaseRunnerManager m_runner = null;
    private GameObject m_smokeParticleEmitter1 = null;
    private GameObject m_smokeParticleEmitter2 = null;
    private float m_time = 0;
    private bool m_emitting = false;

    #endregion

    #region

    [SerializeField] private float m_timeBetweenTwoEmits = 0.2f;
    [SerializeField] private float m_speedThreshold = 1f;

    #endregion

    #region

    public void startEmitting()
    {
		m_time = 0;
        m_emitting = true;
        emit();
    }

    public void stopEmitting()
    {
        m_emitting = false;
    }

    public void finish()
    {
        if (m_smokeParticleEmitter1 != null)
        {
            Destroy(m_smokeParticleEmitter1.gameObject);
        }

        if (m_smokeParticleEmitter2 != null)
        {
            Destroy(m_smokeParticleEmitter2.gameObject);
        }
    }
    #endregion

    #region

    private void emit()
    {
        // Each call replaces the stored references, so finish destroys only the most recent pair;
        // earlier pairs stay parented to this object.
        m_smokeParticleEmitter1 = Instantiate(m_smokeParticleEmitter1Prefab, transform.position + 20f * Vector3.left, Quaternion.identity) as GameObject;
        m_smokeParticleEmitter2 = Instantiate(m_smokeParticleEmitter2Prefab, transform.position + Vector3.back, Quaternion.identity) as GameObject;
        m_smokeParticleEmitter1.transform.parent = transform;
        m_smokeParticleEmitter2.transform.parent = transform;

        m_time = 0;

        float currentSpeed = m_runner.SpeedComputer.getCurrentSpeed();
        
        // Particles drift back at 30 percent of the runner's speed; e.g. a speed of 400 gives an x
        // velocity of -120.
        m_smokeParticleEmitter1.GetComponent<ParticleEmitter>().localVelocity = new Vector3(-0.3f * currentSpeed, 0, 0);
        m_smokeParticleEmitter2.GetComponent<ParticleEmitter>().localVelocity = new Vector3(-0.3f * currentSpeed, 0, 0);
    }

    private void Update()
    {
        if (RunnerStateManager.CurrentState != RunnerStates.Dead)
            return;

        if (m_emitting && m_runner.IsGrounded)
        {
            if (m_time > m_timeBetweenTwoEmits)
            {
                if (m_runner.SpeedComputer.getCurrentSpeed() > m_speedThreshold)
                {
                    emit();
                }
                else
                {
                    finish();
                }
            }
            else
            {
                // The counter advances only on frames when no emit is due, and emit resets it to
                // zero.
                m_time += Time.deltaTime;
            }
        }
    }
    #endregion
}
