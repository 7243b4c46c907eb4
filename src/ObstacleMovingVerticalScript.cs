using UnityEngine;

/// <summary>
/// Moves an obstacle up by deltaMoveY and back down, each way taking duration seconds, starting delay
/// seconds after it is enabled. The spawn data sets the three values, then sends OnEnable again.
/// </summary>
public class ObstacleMovingVerticalScript : MonoBehaviour
{
    public float delay;
    public float duration;
    public float deltaMoveY;

    private float m_startY;
    private float m_time;

    void OnEnable()
    {
        m_startY = transform.position.y;
        m_time = 0f;
    }

    void Update()
    {
        m_time += Time.deltaTime;
        if (m_time < delay || duration <= 0f)
        {
            return;
        }
        // 0 to 1 on the way up, 1 to 0 on the way down.
        float t = ((m_time - delay) / duration) % 2f;
        Vector3 position = transform.position;
        position.y = m_startY + deltaMoveY * (t > 1f ? 2f - t : t);
        transform.position = position;
    }
}
