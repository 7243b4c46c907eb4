/*
 * Wraps another speed computer and scales its speed by a fixed factor, passing update and
 * adjustSpeedAfterTransition through unchanged.
 */
using UnityEngine;
using brasatia.runner.speed;

/// <summary>
/// Boosted runner speed computer.
/// </summary>
public class SpeedMultiplierComputer : RunnerSpeedComputer
{
    RunnerSpeedComputer m_delegate;

    float m_speedFactor;

    public SpeedMultiplierComputer(RunnerSpeedComputer @delegate, float speedFactor)
    {
        m_delegate = @delegate;
        m_speedFactor = speedFactor;
    }

    public float getCurrentSpeed()
    {
        // Example: a wrapped speed of 12 and a factor of 1.5 give 18; the wrapped computer's own
        // speed is never changed.
        return m_delegate.getCurrentSpeed() * m_speedFactor;
    }

    public void update()
    {
        m_delegate.update();
    }

    public void adjustSpeedAfterTransition()
    {
        m_delegate.adjustSpeedAfterTransition();
    }

}
