using UnityEngine;

/// <summary>
/// Moves an object up and down along a sinusoid of m_amplitude and m_period seconds around the height
/// it had when enabled. m_runnerSpeedAttenuation is the spawn data's third value for it.
/// </summary>
public class MoveObjectAlongSinusoid : MonoBehaviour
{
    public float m_amplitude;
    public float m_period;
    public float m_runnerSpeedAttenuation;

    private float m_startY;
    private float m_time;

    void OnEnable()
    {
        m_startY = transform.position.y;
        m_time = 0f;
    }

    void Update()
    {
        if (m_period <= 0f)
        {
            return;
        }
        m_time += Time.deltaTime;
        Vector3 position = transform.position;
        position.y = m_startY + m_amplitude * Mathf.Sin(m_time * 2f * Mathf.PI / m_period);
        transform.position = position;
    }
}
