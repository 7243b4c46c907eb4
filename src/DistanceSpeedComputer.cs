using UnityEngine;
using brasatia.runner.speed;

/// <summary>
/// Fast forward speed computer.
/// </summary>
public class DistanceSpeedComputer : RunnerSpeedComputer
{
    readonly Transform _runner;

    // Runner position at the beginning of the fast forward.
    public readonly float startX;

    float _accelerationSpeed;

    float _fastForwardSpeed;

    float _endSpeed;

    System.Action _endAction;

    float _speed;

    public readonly float accelerationEndX;

    public readonly float decelerationStartX;

    public readonly float totalEndX;

    ///
    /// <param name="runner">Runner transform.</param>
    /// <param name="accelerationDistance">Distance to accelerate.</param>
    /// <param name="deccelerationDistance">Distance to desaccelerate.</param>
    /// <param name="totalDistance">Total distance.</param>
    /// <param name="startSpeed">StartSpeed.</param>
    /// <param name="fastForwardSpeed">Fast forward speed.</param>
    /// <param name="endSpeed">End speed.</param>
    /// <param name="endAction">Action called once the total distance is covered.</param>
    public DistanceSpeedComputer(Transform runner, float accelerationDistance, float deccelerationDistance, float totalDistance, float startSpeed, float fastForwardSpeed, float endSpeed, System.Action endAction)
    {
        _runner = runner;

        // The phase boundaries are fixed from the runner's x at construction. They assume the
        // acceleration distance plus the deceleration distance does not exceed the total distance.
        startX = runner.position.x;

        accelerationEndX = startX + accelerationDistance;

        totalEndX = startX + totalDistance;

        decelerationStartX = totalEndX - deccelerationDistance;

        _accelerationSpeed = startSpeed;
        _fastForwardSpeed = fastForwardSpeed;
        _endSpeed = endSpeed;
        _endAction = endAction;
	}

    public float getCurrentSpeed()
    {
        return _speed;
    }

    public void update()
    {
        float runnerX = _runner.position.x;
			
        // Speed ramps linearly from the start speed to the fast-forward speed over the
        // acceleration span. For example, with start 100, fast 500 and the runner halfway through,
        // the speed is 300.
        if (runnerX < accelerationEndX)
        {
            _speed = (_fastForwardSpeed - _accelerationSpeed) * (runnerX - startX) / (accelerationEndX - startX) + _accelerationSpeed;
        }
        else if (runnerX > totalEndX)
        {
            // Past the end, the speed keeps its last value and endAction is called on every update
            // until the state changes.
            _endAction();
        }
        else if (runnerX > decelerationStartX)
        {
            _speed = (_endSpeed - _fastForwardSpeed) * (runnerX - decelerationStartX) / (totalEndX - decelerationStartX) + _fastForwardSpeed;
        }
        else
        {
            _speed = _fastForwardSpeed;
        }
    }

    public void adjustSpeedAfterTransition()
    {
    }
}
