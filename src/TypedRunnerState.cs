using UnityEngine;
using brasatia.runner.states;

/// <summary>
/// Runner state holding its type.
/// </summary>
public class TypedRunnerState : RunnerState
{
    RunnerStateType m_type;

    public TypedRunnerState(RunnerStateType type)
    {
        this.type = type;
    }

    /// <summary>
    /// Gets the runner state.
    /// </summary>
    /// <value>The runner state.</value>
    public RunnerStateType type
    {
        get
        {
            return m_type;
        }
        private set
        {
            m_type = value;
        }
    }

    public override string ToString()
    {
        return type.ToString();
    }
}
