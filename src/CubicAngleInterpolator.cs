/*
 * Computes an angle along a cubic curve over time. The curve starts at startAngle with slope
 * rotationSpeed and reaches endAngle with zero slope when duration has elapsed. Advance samples it
 * once per frame.
 */
using UnityEngine;

class CubicAngleInterpolator
{
    private float m_rotationAccelerationParam3;
    private float m_rotationAccelerationParam2;

    private float m_rotationSpeed;
    private float m_currentTime;
    private float m_duration;
    private float m_startAngle;

    internal CubicAngleInterpolator(float duration, float rotationSpeed, float startAngle, float endAngle)
    {
        this.m_duration = duration;
        float distance = endAngle - startAngle;

        this.m_startAngle = startAngle;

        // These coefficients solve those end conditions. For duration 2, speed 0, start 0 and end
        // 8 they are -2 and 6, giving 4 at t=1 and 8 at t=2.
        this.m_rotationAccelerationParam3 = rotationSpeed / Mathf.Pow(duration, 2.0f) - 2.0f * distance / Mathf.Pow(duration, 3.0f);
        this.m_rotationAccelerationParam2 = 3.0f * distance / Mathf.Pow(duration, 2.0f) - 2.0f * rotationSpeed / duration;

        this.m_rotationSpeed = rotationSpeed;
    }
    
    public float Advance()
    {
        this.m_currentTime += Time.deltaTime;

        // Clamping stores m_duration exactly, which is what lets IsFinished use plain equality.
        if (this.m_currentTime > this.m_duration)
        {
            this.m_currentTime = this.m_duration;
        }

        float r = this.m_rotationAccelerationParam3 * Mathf.Pow(this.m_currentTime, 3.0f) + this.m_rotationAccelerationParam2 * Mathf.Pow(this.m_currentTime, 2.0f) + this.m_rotationSpeed * this.m_currentTime + this.m_startAngle;

        return r;
    }

    public bool IsFinished()
    {
        return this.m_currentTime == this.m_duration;
    }
}
