/*
 * Makes the speed fall linearly from the starting value to zero over a duration that is chosen
 * once at construction from the current state and the runner's height.
 */
using UnityEngine;
using brasatia.runner.speed;

/// <summary>
/// Canon runner speed computer.
/// </summary>
public class DecayingSpeedComputer : RunnerSpeedComputer
{
    float m_initialInitialSpeed;
    float m_totalTime;

    float m_time;

    float m_speed;

    public DecayingSpeedComputer(float initialInitialSpeed, float runnerY)
    {
        m_initialInitialSpeed = initialInitialSpeed;
        m_speed = initialInitialSpeed;

        if (RunnerStateManager.CurrentState == RunnerStates.CanonBlast)
        {
            m_totalTime = 4;

        }
        else if (runnerY > 100)
        {
            m_totalTime = 3;
        }
        else
        if(runnerY > -UIManager.VirtualScreenSize.y / 4)
        {
            m_totalTime = 2;
        }
        else
        {
            m_totalTime = 1.5f;
        }

        m_time = m_totalTime;
    }

    public float getCurrentSpeed()
    {
        return m_speed;
    }

    public void update()
    {
        m_time -= Time.deltaTime;

        if (m_time < 0)
        {
            m_time = 0;
        }

        // Example: starting speed 10 and duration 2; after 1 s of updates m_time is 1 and the
        // speed is 5, and once m_time clamps at 0 the speed stays 0.
        m_speed = m_initialInitialSpeed * m_time / m_totalTime;
    }

    public void adjustSpeedAfterTransition()
    {
    }

}
