/*
 * Declares one shared, read-only instance per state type, so code compares the current state to
 * these fields by reference with ==.
 */
using brasatia.runner.states;

public static class RunnerStates
{
    #region States of the game.
    /// <summary>
    /// RunnerStateManager starts in this state before any SetState call.
    /// </summary>
    public static readonly RunnerState NotInitialized = new TypedRunnerState(RunnerStateType.STATE_NOT_INITIALIZED);
    public static readonly RunnerState Init = new TypedRunnerState(RunnerStateType.STATE_INIT);
    /// <summary>
    /// Play is the only state in which AcceleratingSpeedComputer raises the speed, and entering it
    /// is when BrasaTiaGravity restores its saved gravity.
    /// </summary>
    public static readonly RunnerState Play = new TypedRunnerState(RunnerStateType.STATE_PLAY);
    public static readonly RunnerState Intro = new TypedRunnerState(RunnerStateType.STATE_INTRO);
    public static readonly RunnerState BeforeTransition = new TypedRunnerState(RunnerStateType.STATE_BEFORE_TRANSITION);
    public static readonly RunnerState Transition = new TypedRunnerState(RunnerStateType.STATE_TRANSITION);
    public static readonly RunnerState AfterTransition = new TypedRunnerState(RunnerStateType.STATE_AFTER_TRANSITION);
    public static readonly RunnerState Dead = new TypedRunnerState(RunnerStateType.STATE_DEAD);
    public static readonly RunnerState Finish = new TypedRunnerState(RunnerStateType.STATE_FINISH);
    public static readonly RunnerState Resurrection = new TypedRunnerState(RunnerStateType.STATE_RESURRECTION);	
	public static readonly RunnerState CanonBlast = new TypedRunnerState(RunnerStateType.STATE_CANONBLAST);
    public static readonly RunnerState RunFinished = new TypedRunnerState(RunnerStateType.STATE_RUN_FINISHED);
    #endregion
}
