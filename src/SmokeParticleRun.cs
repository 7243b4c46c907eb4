/*
 * Runs the running smoke from two emitters that Awake creates once and parents to this object.
 * startEmitting and stopEmitting only toggle their emit flags, and stopEmittingSmokeAtRunAfter
 * schedules a delayed stop.
 */
using System.Collections;
using UnityEngine;

public class SmokeParticleRun : MonoBehaviour
{
    #region

    [SerializeField] private GameObject m_smokeParticleEmitter1Prefab = null;
    [SerializeField] private GameObject m_smokeParticleEmitter2Prefab = null;

    [SerializeField] private BaseRunnerManager m_runner = null;

    private ParticleEmitter m_smokeParticleEmitter1 = null;
    private ParticleEmitter m_smokeParticleEmitter2 = null;

    #endregion

    #region

    [SerializeField] private float m_timeBetweenTwoEmits = 0.2f;
    
    private float m_originalTimeBetweenTwoEmits;

    #endregion

    #region
    
    private void Awake()
    {
        GameObject newEmitter;
        newEmitter = Instantiate(m_smokeParticleEmitter1Prefab, transform.position + 20f * Vector3.left, Quaternion.identity) as GameObject;
        newEmitter.transform.parent = transform;
        m_smokeParticleEmitter1 = newEmitter.GetComponent<ParticleEmitter>();

        newEmitter = Instantiate(m_smokeParticleEmitter2Prefab, transform.position + Vector3.back, Quaternion.identity) as GameObject;
        newEmitter.transform.parent = transform;
        m_smokeParticleEmitter2 = newEmitter.GetComponent<ParticleEmitter>();

        // The inspector value is saved so that startEmitting can restore m_timeBetweenTwoEmits.
        m_originalTimeBetweenTwoEmits = m_timeBetweenTwoEmits;
    }

    public void startEmitting()
    {
        m_timeBetweenTwoEmits = m_originalTimeBetweenTwoEmits;
        emit();
    }
    
    public void stopEmitting()
    {
        m_smokeParticleEmitter1.emit = false;
        m_smokeParticleEmitter2.emit = false;
    }

    protected void emit()
    {
        m_smokeParticleEmitter1.emit = true;
        m_smokeParticleEmitter2.emit = true;
    }

    public void stopEmittingSmokeAtRunAfter(float iTime)
    {
        // Zeroes the saved value, so later startEmitting calls set m_timeBetweenTwoEmits to 0.
        m_originalTimeBetweenTwoEmits = 0;
        // Cancels any pending delayed stop, so only the latest delay applies.
        StopAllCoroutines();
        StartCoroutine(waitAndStopEmittingSmoke(iTime));
    }

    private IEnumerator waitAndStopEmittingSmoke(float iTime)
    {
        yield return new WaitForSeconds(iTime);
        stopEmitting();
    }

	#endregion
}
