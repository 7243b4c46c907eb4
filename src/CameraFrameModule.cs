/*
 * Computes the camera centre that follows a target transform, kept inside a clamp rectangle that
 * is rebuilt whenever the runner changes state. OnEnable subscribes to the static
 * RunnerStateManager enter and exit events: entering a state reshapes the rectangle and picks a
 * follow mode, and exiting a state can switch the mode back and always clears the elevator hold.
 * computePosition, called once per frame through RunCamera or a wrapping module, blends a
 * left-anchored framing with a target-centred one, never lets X decrease, clamps to the rectangle,
 * then applies Y holds used during transitions. reset rebuilds the init-state rectangle from the
 * minX given to init.
 */
using System;
using brasatia.runner.states;
using UnityEngine;

[AddComponentMenu("BrasaTia/Camera/Frame Module")]
public class CameraFrameModule : CameraModule
{
    /// <summary>
    /// Divisor that turns the remaining blend time into a modifier, so a blend whose limit starts
    /// at 1 lasts one second.
    /// </summary>
    private const float MAX_FOLLOW_SPEED_X = 1.0f;
    
    /// <summary>
    /// LEFT keeps the target centerX units from the left edge, CENTER keeps it at mid-screen, the
    /// two transition modes blend between them over time, and STOPPED freezes the last position.
    /// </summary>
    private enum FollowMode
    {
        CENTER,
        LEFT,
        CENTER_TO_LEFT,
        LEFT_TO_CENTER,
        STOPPED
    }

    private FollowMode followMode = FollowMode.LEFT;

    public Transform followedTarget;

    /// <summary>
    /// Distance from the left screen edge to the target in LEFT framing on screens up to 3:2; Start
    /// recomputes centerX for wider screens.
    /// </summary>
    public float referenceLeftOffset = 100;
    /// <summary>
    /// Distance above the bottom screen edge at which the target is framed; a transition picks the
    /// _up or _down value depending on the bloc index.
    /// </summary>
    public float bottomOffset_up = 80;
    public float bottomOffset_down = 80;
    
    /// <summary>
    /// Stays 0 until the first transition assigns one of the two offsets above.
    /// </summary>
    private float bottomOffset;

    /// <summary>
    /// Bloc Y recorded at a transition; once the camera reaches it, computePosition pins Y there.
    /// </summary>
    private float minY;

    private bool smoothTransitionOccuring = false;
    /// <summary>
    /// Clamp rectangle for the camera centre. Each state writes only some of its edges, so the
    /// other edges keep the values from earlier states.
    /// </summary>
    private Rect getNewRect;
    /// <summary>
    /// When not NaN, a Y value the camera is held at while the runner stays at or above
    /// elevatorStartY; every state exit sets it back to NaN.
    /// </summary>
    private float previousElevatorTargetY;
    private float elevatorStartY;
    /// <summary>
    /// Last returned position: it is the lower bound for the next X and the value returned while
    /// STOPPED.
    /// </summary>
    private Vector2 __position;
    private float minX;

    /// <summary>
    /// 0 means LEFT framing and 1 means centred on the target; the limit below holds the seconds
    /// left in a blend.
    /// </summary>
    private float xPositionModifier;
    private float xPositionModifierLimit;
    private float centerX;

    /// <summary>
    /// Starts with an empty handler, so raising it with no subscriber does not throw.
    /// </summary>
    public event Action onSmoothedTransitionRequested = () => { };
    
    /// <summary>
    /// The state events are static, so the handlers are removed again in OnDisable to stop a
    /// disabled module from reacting.
    /// </summary>
    private void OnEnable()
    {
        RunnerStateManager.onStateEnter += onStateEnter;
        RunnerStateManager.onStateExit += onStateExit;
    }

    /// <summary>
    /// Picks centerX, the target's distance from the left edge in LEFT framing. Wide screens keep
    /// the target's distance from the right edge of a 3:2 frame and measure it against a 16:9
    /// width. Example: height 640, width 1136, offset 100 gives virtualWidth 960, right offset 860,
    /// final width about 1137.8, so centerX is about 277.8.
    /// </summary>
    public void Start()
    {
        float virtualHeight = UIManager.VirtualScreenSize.y;
        float screenRatio = UIManager.VirtualScreenSize.x / virtualHeight;
        
        if (screenRatio <= 3f/2f)
        {
            centerX = referenceLeftOffset;
        }
        else
        {
            float virtualWidth =(virtualHeight * 3/2);
            float referenceRightOffset = virtualWidth - referenceLeftOffset;
            float virtualFinalScreenWidth = virtualHeight * 16 / 9;
            centerX = virtualFinalScreenWidth - referenceRightOffset;
        }
    }

    private void OnDisable()
    {
        RunnerStateManager.onStateEnter -= onStateEnter;
        RunnerStateManager.onStateExit -= onStateExit;
    }
    
    private void onStateEnter(RunnerState igamestate, object iparameter)
    {
        updateClampRect(igamestate);
    }

    /// <summary>
    /// The rectangle bounds the camera centre, so screen edges are converted by half the virtual
    /// width.
    /// </summary>
    private void updateClampRect(RunnerState runnerState)
    {
        float widthOffset = UIManager.VirtualScreenSize.x / 2.0f;

        switch (runnerState.type)
        {
            case RunnerStateType.STATE_INIT:
            case RunnerStateType.STATE_INTRO:
                setFollowMode(FollowMode.LEFT);
                // add width to min cause we give the middle position as value
                getNewRect.xMin = minX + widthOffset;
                // No right limit, and Y is locked to the bloc height.
                getNewRect.xMax = float.MaxValue;
                getNewRect.yMin = BlocLayout.BlocY;
                getNewRect.yMax = BlocLayout.BlocY;
                break;
            case RunnerStateType.STATE_BEFORE_TRANSITION:
                // Caps the centre so that the right screen edge stops at BlocX.
                getNewRect.xMax = BlocLayout.BlocX - widthOffset;
                break;
            case RunnerStateType.STATE_TRANSITION:
                // Bloc index 1 lets Y range from one screen below BlocY up to BlocY; any other
                // index lets it range from BlocY up to one screen above.
                if (BlocLayout.blocIndex == 1)
                {
                    getNewRect.yMin = BlocLayout.BlocY - UIManager.VirtualScreenSize.y;
                    getNewRect.yMax = BlocLayout.BlocY;
                    bottomOffset = bottomOffset_up;
                }
                else
                {
                    getNewRect.yMin = BlocLayout.BlocY;
                    getNewRect.yMax = BlocLayout.BlocY + UIManager.VirtualScreenSize.y;
                    // Holds the camera at its current Y until the runner drops below its current Y
                    // minus 10.
                    previousElevatorTargetY = __position.y;
                    elevatorStartY = GameManager.Runner.position.y - 10;
                    bottomOffset = bottomOffset_down;
                }
                minY = BlocLayout.BlocY;
                // Turns on the pin at minY in computePosition.
                smoothTransitionOccuring = true;
                break;
            case RunnerStateType.STATE_AFTER_TRANSITION:
                getNewRect.xMax = float.MaxValue;
                getNewRect.yMin = BlocLayout.BlocY;
                getNewRect.yMax = BlocLayout.BlocY;
                // Lets subscribers such as CameraSmootherModule ease the X jump caused by removing
                // the right limit.
                onSmoothedTransitionRequested();
                smoothTransitionOccuring = false;
                break;
            case RunnerStateType.STATE_DEAD:
                setFollowMode(FollowMode.LEFT_TO_CENTER);
                break;
            case RunnerStateType.STATE_FAST_FORWARD:
                // The camera blends only when the fast-forward state has affectCamera set.
                if (((FastForwardState)runnerState).affectCamera)
                {
                
                    setFollowMode(FollowMode.LEFT_TO_CENTER);
                }
                break;
            case RunnerStateType.STATE_RESURRECTION:
                setFollowMode(FollowMode.CENTER);
                break;
            case RunnerStateType.STATE_RUN_FINISHED:
                setFollowMode(FollowMode.STOPPED);
                break;
        }
    }

    private void onStateExit(RunnerState igamestate, object iparameter)
    {
        switch (igamestate.type)
        {
            // Resurrection exit snaps the mode to LEFT at once, and the raised event lets the
            // smoother ease that jump.
            case RunnerStateType.STATE_RESURRECTION:
                onSmoothedTransitionRequested();
                setFollowMode(FollowMode.LEFT);
                break;
            case RunnerStateType.STATE_FAST_FORWARD:
                if (((FastForwardState)igamestate).affectCamera)
                {
                
                    setFollowMode(FollowMode.CENTER_TO_LEFT);
                }
                break;
            default:
                break;
        }

        // Runs on every state exit, which turns the elevator hold off.
        previousElevatorTargetY = float.NaN;
    }

    /// <summary>
    /// Sets the starting modifier and the blend time for the mode. STOPPED leaves both unchanged.
    /// </summary>
    private void setFollowMode(FollowMode mode)
    {
        followMode = mode;
        switch (mode)
        {
            case FollowMode.LEFT:
                
                xPositionModifier = 0;
                xPositionModifierLimit = 0;
                break;
            case FollowMode.CENTER:
            
                xPositionModifier = 1;
                xPositionModifierLimit = 0;
                break;
            case FollowMode.CENTER_TO_LEFT:
                
                xPositionModifier = 1;
                xPositionModifierLimit = 1;
                break;
            case FollowMode.LEFT_TO_CENTER:
                
                xPositionModifier = 0;
                xPositionModifierLimit = 1;
                break;
        }
    }

    public override Vector2 computePosition()
    {
        if (followMode == FollowMode.STOPPED)
        {
            return __position;
        }

        // Counts the blend down in real seconds. LEFT_TO_CENTER sets the modifier to 1 minus the
        // time left (0.25 s in gives 0.25), and CENTER_TO_LEFT sets it to the time left. Once the
        // limit is 0 the modifier keeps its final value.
        if (xPositionModifierLimit > 0)
        {
            xPositionModifierLimit -= Time.deltaTime;
            if (xPositionModifierLimit < 0)
                xPositionModifierLimit = 0.0f;

            if (followMode == FollowMode.LEFT_TO_CENTER)
            {
                xPositionModifier = 1 - xPositionModifierLimit / MAX_FOLLOW_SPEED_X;
            }
            else if (followMode == FollowMode.CENTER_TO_LEFT)
            {   
                xPositionModifier = xPositionModifierLimit / MAX_FOLLOW_SPEED_X;
            }
        }
        
        // Example: target x 500, width 1136, centerX 277.8 gives a default of 790.2. With modifier
        // 0.25 the result is 790.2 × 0.75 + 500 × 0.25 = 717.65.
        float newXCameraPosition = followedTarget.position.x + UIManager.VirtualScreenSize.x / 2 - centerX;    // Position by default.
        float newXCameraPointWhereTheRunnerIs = followedTarget.position.x;                                      // Position X du runner
        float newXPosition = newXCameraPosition * (1 - xPositionModifier) + newXCameraPointWhereTheRunnerIs * xPositionModifier;    //Position calculÃ©e entre ces deux positions.

        // The X only moves forward; this is checked before clamping.
        if (newXPosition < __position.x)
        {
            newXPosition = __position.x;
        }
        
        // Places the target bottomOffset units above the bottom screen edge.
        float newYPosition = followedTarget.position.y + UIManager.VirtualScreenSize.y / 2 - bottomOffset; // Position de la camÃ©ra suiant le runner.

        newXPosition = Mathf.Clamp(newXPosition, getNewRect.xMin, getNewRect.xMax);
        newYPosition = Mathf.Clamp(newYPosition, getNewRect.yMin, getNewRect.yMax);

        // Exact equality holds because clamping returns the bound BlocY itself, which equals minY.
        if (smoothTransitionOccuring && __position.y == minY)
        {
            newYPosition = minY;
        }
        else if (!float.IsNaN(previousElevatorTargetY))
        {
            if (GameManager.Runner.position.y >= elevatorStartY)
            {
                newYPosition = previousElevatorTargetY;
            }
        }
        
        __position = new Vector2(newXPosition, newYPosition);

        return __position;
    }

    /// <summary>
    /// The X lower bound starts from the stored position. The rectangle is rebuilt as for the init
    /// state, so minX must have been set by init beforehand.
    /// </summary>
    public override void reset()
    {
        __position = new Vector2(-1000f, 0);
        getNewRect = new Rect();
        followMode = FollowMode.LEFT;
        xPositionModifier = 0;
        xPositionModifierLimit = 0;
        updateClampRect(RunnerStates.Init);
    }

    /// <summary>
    /// Only stores the value; it is read the next time the init or intro rectangle is built.
    /// </summary>
    public override void init(float minX)
    {
        this.minX = minX;
    }
}
