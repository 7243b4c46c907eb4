/*
 * Holds the current runner state in static fields and broadcasts every change through the
 * onStateExit and onStateEnter events, which components subscribe to while they are enabled.
 * SetState ignores a request for the state that is already current, compared by reference.
 */
using UnityEngine;
using brasatia.runner.states;

/// <summary>
/// Runner state machine.
/// </summary>
public class RunnerStateManager
{
    public delegate void OnStateAction(RunnerState iRunnerState, object iParameter);

    public static event OnStateAction onStateEnter;

    public static event OnStateAction onStateExit;

    // An log is printed for each state change.
    static bool LOG_STATE_CHANGE = false;

    // Current state is not initialized.
    static RunnerState m_state = RunnerStates.NotInitialized;

    /// <summary>
    /// The current game state.
    /// </summary>
    public static RunnerState CurrentState
    {
        get
        {
            return m_state;
        }
    }

    public static void SetState(RunnerState iRunnerState)
    {
        SetState(iRunnerState, null);
    }

    public static void SetState(RunnerState iRunnerState, object iParameter)
    {
        if (CurrentState == iRunnerState)
        {
            if (LOG_STATE_CHANGE)
            {
                Debug.Log("We did not set the game event to : " + iRunnerState + " because it is already this event !");
            }

            return;
        }

        // Each event is raised only if it has subscribers; the state is assigned either way.
        if (onStateExit != null)
        {
            if (LOG_STATE_CHANGE) Debug.Log("-- Exit :\t\t" + CurrentState + " - " + iParameter + " --");

            // Exit and enter handlers run before m_state is assigned, so during both of them
            // CurrentState still returns the previous state.
            onStateExit(m_state, iParameter);
        }

        if (onStateEnter != null)
        {
            if (LOG_STATE_CHANGE) Debug.Log("-- Enter :\t" + iRunnerState + " - " + iParameter + " --");

            onStateEnter(iRunnerState, iParameter);
        }

        m_state = iRunnerState;
    }





    /// <summary>
    /// Returns false for the seven listed states, compared by reference, and true for any other
    /// state, including Play, Resurrection, CanonBlast, RunFinished, NotInitialized and
    /// FastForwardState instances.
    /// </summary>
    public static bool IsPlayableState()
    {
		if (CurrentState == RunnerStates.Init)
		{
			return false;
		}

		if (CurrentState == RunnerStates.Dead)
		{
			return false;
		}

		if (CurrentState == RunnerStates.Finish)
		{
			return false;
		}

		if (CurrentState == RunnerStates.Intro)
		{
			return false;
		}

		if (CurrentState == RunnerStates.BeforeTransition)
		{
			return false;
		}

		if (CurrentState == RunnerStates.Transition)
		{
			return false;
		}

		if (CurrentState == RunnerStates.AfterTransition)
		{
			return false;
		}

		return true;
    }
}
