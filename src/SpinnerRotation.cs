using UnityEngine;

/// <summary>
/// Turns an obstacle part around z at m_rotationSpeed degrees a second; updateRotationSpeed takes a
/// new m_rotationSpeed into use (the spawn data sets it).
/// </summary>
public class SpinnerRotation : MonoBehaviour
{
    public float m_rotationSpeed;

    private float m_currentSpeed;

    void Awake()
    {
        updateRotationSpeed();
    }

    public void updateRotationSpeed()
    {
        m_currentSpeed = m_rotationSpeed;
    }

    void Update()
    {
        transform.Rotate(0f, 0f, m_currentSpeed * Time.deltaTime);
    }
}
