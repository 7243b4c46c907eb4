/*
 * Creates a fresh pair of landing-smoke emitters under this object on each call, and turns their
 * emission off after m_lifeTime seconds through a coroutine.
 */
using System.Collections;
using UnityEngine;

public class SmokeParticleReception : MonoBehaviour
{
    #region

    [SerializeField] private GameObject m_smokeParticleEmitter1Prefab = null;
    [SerializeField] private GameObject m_smokeParticleEmitter2Prefab = null;
    [SerializeField] private BaseRunnerManager m_runner = null;

	private GameObject m_smokeParticleEmitter1 = null;
	private GameObject m_smokeParticleEmitter2 = null;

    #endregion

    #region

	[SerializeField] private float m_lifeTime = 0.5f;

    #endregion

    #region

    public void startEmitting(bool iHorizontalSpeed)
    {
        m_smokeParticleEmitter1 = Instantiate(m_smokeParticleEmitter1Prefab, transform.position, Quaternion.identity) as GameObject;
        m_smokeParticleEmitter2 = Instantiate(m_smokeParticleEmitter2Prefab, transform.position + Vector3.back, Quaternion.identity) as GameObject;
        m_smokeParticleEmitter1.transform.parent = transform;
        m_smokeParticleEmitter2.transform.parent = transform;

        StartCoroutine(waitAndStopEmittingSmoke(m_lifeTime));

        // Passing false zeroes the world x velocity of both emitters so the smoke rises without
        // drifting sideways; true keeps the prefab velocity.
        if (!iHorizontalSpeed)
        {
            Vector3 velocity = m_smokeParticleEmitter1.GetComponent<ParticleEmitter>().worldVelocity;
            velocity.x = 0f;
            m_smokeParticleEmitter1.GetComponent<ParticleEmitter>().worldVelocity = velocity;

            velocity = m_smokeParticleEmitter2.GetComponent<ParticleEmitter>().worldVelocity;
            velocity.x = 0f;
            m_smokeParticleEmitter2.GetComponent<ParticleEmitter>().worldVelocity = velocity;
        }
    }

    private IEnumerator waitAndStopEmittingSmoke(float iTime)
    {
        yield return new WaitForSeconds(iTime);
        stopEmitting();
    }

    /// <summary>
    /// Acts only on the pair created by the latest startEmitting call, since each call replaces the
    /// stored references.
    /// </summary>
    public void stopEmitting()
    {
        m_smokeParticleEmitter1.GetComponent<ParticleEmitter>().emit = false;
        m_smokeParticleEmitter2.GetComponent<ParticleEmitter>().emit = false;
    }

	#endregion
}
