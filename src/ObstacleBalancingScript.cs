using UnityEngine;

/// <summary>
/// Swings an obstacle around z between -rotationAngle and +rotationAngle degrees, rotationSpeed
/// swings (radians of the sine) a second.
/// </summary>
public class ObstacleBalancingScript : MonoBehaviour
{
    public float rotationAngle;
    public float rotationSpeed;

    private float m_time;

    void OnEnable()
    {
        m_time = 0f;
    }

    void Update()
    {
        m_time += Time.deltaTime;
        transform.localRotation = Quaternion.Euler(0f, 0f, rotationAngle * Mathf.Sin(m_time * rotationSpeed));
    }
}
