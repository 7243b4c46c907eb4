/*
 * Gives a short burst of jump smoke from two reused emitters, shrinking particle size as the burst
 * goes on. startEmitting turns the emitters on and starts a coroutine that calls stopEmitting
 * after m_emissionTime seconds. Update rescales the sizes only while that burst is active.
 */
using System.Collections;
using UnityEngine;

public class SmokeParticleJump : MonoBehaviour
{
    #region

    [SerializeField]
    private GameObject m_smokeParticleEmitter1Prefab = null;

    [SerializeField]
    private GameObject m_smokeParticleEmitter2Prefab = null;

    [SerializeField]
    private BaseRunnerManager m_runner = null;

    private ParticleEmitter m_smokeParticleEmitter1 = null;
    private ParticleEmitter m_smokeParticleEmitter2 = null;

    #endregion

    #region

    private bool m_emitting = false;

    private float m_time = 0;
    private float m_minSize = 0;
    private float m_maxSize = 0;

    #endregion

    #region

    [SerializeField]
    private float m_emissionTime = 0.1f;

    #endregion

    #region

    private void Awake()
    {
        m_emitting = false;
    }

    private void Update()
    {
        if (m_emitting && m_smokeParticleEmitter1.emit)
        {
            // Fraction of the burst elapsed. Sizes step down by 0.1 every fifth of the burst, from
            // 1 to 0.6; with m_emissionTime 0.1, at 0.05 seconds the fraction is 0.5 and the
            // factor is 0.8.
            float time = (Time.time - m_time) / m_emissionTime;
            
            if (time < 0.2f)
                assignMinMaxSize(1f);
            else if (time < 0.4f)
                assignMinMaxSize(0.9f);
            else if (time < 0.6f)
                assignMinMaxSize(0.8f);
            else if (time < 0.8f)
                assignMinMaxSize(0.7f);
            else
                assignMinMaxSize(0.6f);
        }
    }

    /// <summary>
    /// Scales both emitters from the base sizes read off the first emitter, so both end up with its
    /// sizes.
    /// </summary>
    private void assignMinMaxSize(float iFactor)
    {
        m_smokeParticleEmitter1.minSize = iFactor * m_minSize;
        m_smokeParticleEmitter1.maxSize = iFactor * m_maxSize;

        m_smokeParticleEmitter2.minSize = iFactor * m_minSize;
        m_smokeParticleEmitter2.maxSize = iFactor * m_maxSize;
    }

    /// <summary>
    /// Emitters are created once and reused. The base sizes are read when they are created, as each
    /// emission shrinks the emitters' sizes.
    /// </summary>
    public void startEmitting()
    {
        if (m_smokeParticleEmitter1 == null)
        {
            GameObject newEmitter;
            newEmitter = Instantiate(m_smokeParticleEmitter1Prefab, transform.position + 20f * Vector3.left, Quaternion.identity) as GameObject;
            newEmitter.transform.parent = transform;
            m_smokeParticleEmitter1 = newEmitter.GetComponent<ParticleEmitter>();
            m_minSize = m_smokeParticleEmitter1.minSize;
            m_maxSize = m_smokeParticleEmitter1.maxSize;
        }

        if (m_smokeParticleEmitter2 == null)
        {
            GameObject newEmitter;
            newEmitter = Instantiate(m_smokeParticleEmitter2Prefab, transform.position + Vector3.back, Quaternion.identity) as GameObject;
            newEmitter.transform.parent = transform;
            m_smokeParticleEmitter2 = newEmitter.GetComponent<ParticleEmitter>();
        }

        m_smokeParticleEmitter1.emit = true;
        m_smokeParticleEmitter2.emit = true;

        // Each call starts its own stop coroutine, and m_time marks when this burst began for
        // Update's scaling.
        StartCoroutine(waitAndStopEmittingSmoke(m_emissionTime));
        m_time = Time.time;
        m_emitting = true;
    }

    private IEnumerator waitAndStopEmittingSmoke(float iTime)
    {
        yield return new WaitForSeconds(iTime);
        stopEmitting();
    }

    public void stopEmitting()
    {
        // Clearing m_emitting stops the resizing; sizes stay at the last factor until the next
        // burst sets them back to 1.
        m_emitting = false;

        if (m_smokeParticleEmitter1 != null)
        {
            m_smokeParticleEmitter1.emit = false;
        }

        if (m_smokeParticleEmitter2)
        {
            m_smokeParticleEmitter2.emit = false;
        }
    }
    #endregion
}
