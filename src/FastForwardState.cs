using UnityEngine;
using brasatia.runner.states;

/// <summary>
/// Runner state : fast forward.
/// </summary>
public class FastForwardState : RunnerState
{
    /// <summary>
    /// Does the current camera need to be affected.
    /// </summary>
    public readonly bool affectCamera;

    public FastForwardState(bool affectCamera)
    {
        this.affectCamera = affectCamera;
    }

    public RunnerStateType type
    {
        get
        {
            return RunnerStateType.STATE_FAST_FORWARD;
        }
    }

    public override string ToString()
    {
        return RunnerStateType.STATE_FAST_FORWARD.ToString() + " affectCamera : " + this.affectCamera;
    }
}
