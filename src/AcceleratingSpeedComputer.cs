/*
 * Computes a runner speed that grows linearly while the state is Play, is capped at the maximum,
 * and after each floor transition drops by a fixed fraction but never below the speed set by the
 * previous transition. The caller drives it with update once per frame and
 * adjustSpeedAfterTransition once per transition.
 */
using UnityEngine;
using brasatia.runner.speed;

/// <summary>
/// Main runner speed computer.
/// </summary>
public class AcceleratingSpeedComputer : RunnerSpeedComputer
{
    float m_speed;
    readonly float m_maxSpeed;
    float temporarySpeedIncreaseFactor;// Factor to multiply with the delta time to increase the speed.
    readonly float m_floorChangeSpeedReductionFactor;
    // Floor Change
    float m_initialSpeed;
    float m_currentFloorInitialSpeed;

    public AcceleratingSpeedComputer(float speed, float maxSpeed, float speedIncreaseFactor, float floorChangeSpeedReductionFactor)
    {
        m_speed = speed;
        m_maxSpeed = maxSpeed;
        m_initialSpeed = speed;
        // On screens narrower than 1.4:1, for example 4:3 (about 1.33), the acceleration passed in
        // is replaced by 5.0.
        float aspect = (float)Screen.width / Screen.height;
        if(aspect < 1.4f)
        {
            speedIncreaseFactor = 5.0f;
        }
		temporarySpeedIncreaseFactor = speedIncreaseFactor;
        m_floorChangeSpeedReductionFactor = floorChangeSpeedReductionFactor;

        m_currentFloorInitialSpeed = m_initialSpeed;
    }
    public void ResetToInitialSpeed()
    {
        m_speed = m_initialSpeed;
    }

    public float getCurrentSpeed()
    {
        return m_speed;
    }

    public void update()
    {
		if (RunnerStateManager.CurrentState == RunnerStates.Play)
        {
            m_speed += temporarySpeedIncreaseFactor * Time.deltaTime;
            if (m_speed > m_maxSpeed)
            {
                m_speed = m_maxSpeed;
            }
        }
    }

    public void adjustSpeedAfterTransition()
    {
        // Example: speed 20 and reduction factor 0.25 give 15; with a floor of 12 the result stays
        // 15 and becomes the floor for the next transition.
        float currentSpeed = m_speed - m_speed * m_floorChangeSpeedReductionFactor;

        if (currentSpeed < m_currentFloorInitialSpeed)
        {
            currentSpeed = m_currentFloorInitialSpeed;
        }

        m_speed = currentSpeed;

        m_currentFloorInitialSpeed = currentSpeed;
    }

    public void SetCurrentSpeed(float speed)
    {
        m_speed = speed;
    }
}
