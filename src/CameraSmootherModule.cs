/*
 * Wraps a CameraFrameModule and eases its output. Y always goes through a damped value. X passes
 * through directly, except for smoothTimeX seconds after the frame module raises
 * onSmoothedTransitionRequested, when it blends from the damped value back to the direct one.
 * Awake subscribes to that event, so cameraModule must be assigned before Awake.
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/Camera/Smooth Module")]
public class CameraSmootherModule : CameraModule
{
    public float smoothTimeX = .3f;
    public float smoothTimeY = .05f;

    public CameraFrameModule cameraModule;

    private float xTransitionDuration;
    private DampedValue easeX;
    private DampedValue easeY;
    private Vector2 __position;

    public void Awake()
    {
    
        easeX = new DampedValue(smoothTimeX, 0f);
        easeY = new DampedValue(smoothTimeY, 0f);
        
        cameraModule.onSmoothedTransitionRequested += onSmoothedTransitionRequested;
    }

    private void onSmoothedTransitionRequested()
    {
        startTransitionX();
    }

    public override Vector2 computePosition()
    {
        Vector2 position = cameraModule.computePosition();

        // The damped X target is set on every call, even when it is not used, so it has already
        // caught up when a transition starts.
        easeX.setTarget( position.x);
        if (xTransitionDuration > 0)
        {
            xTransitionDuration -= Time.fixedDeltaTime;
        }
        
        float x;
        if (xTransitionDuration > 0)
        {
            float xOfSmoother = (float) easeX.getValue();
            // The factor falls from 1 to 0. Example: with smoothTimeX 0.3 and 0.15 left, x lies
            // halfway between the damped and direct values.
            float factor = xTransitionDuration /  smoothTimeX;
            x = xOfSmoother * factor + position.x * (1 - factor);
        }
        else
        {
            x = position.x;
        }

        easeY.setTarget(position.y);
        float y = (float) easeY.getValue();
        __position = new Vector2(x, y);

        return __position;
    }

    private void startTransitionX()
    {
        xTransitionDuration = smoothTimeX;
    }

    public override void reset()
    {
        xTransitionDuration = 0;
        cameraModule.reset();
        __position = new Vector2();
    }

    public override void init(float minX)
    {
        cameraModule.init(minX);
    }
}
