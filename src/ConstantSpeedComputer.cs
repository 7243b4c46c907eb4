/*
 * Returns the speed given to the constructor; update and adjustSpeedAfterTransition are empty, so
 * the speed never changes.
 */
using UnityEngine;
using brasatia.runner.speed;

/// <summary>
/// Constant runner speed computer.
/// </summary>
public class ConstantSpeedComputer : RunnerSpeedComputer
{
    float m_speed;

    public ConstantSpeedComputer(float speed)
    {
        m_speed = speed;
    }

    public float getCurrentSpeed()
    {
        return m_speed;
    }

    public void update()
    {
    }
    
    public void adjustSpeedAfterTransition()
    {
    }
}
