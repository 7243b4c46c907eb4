/*
 * Each LateUpdate moves this transform to the XY from positionComputer and keeps the Z it had in
 * Awake. Enabling the component resets the module chain and returns the transform to that initial
 * position. Shaking temporarily replaces positionComputer with shakeModule wrapping the previous
 * module, and a timed coroutine unwraps it.
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/Run Camera")]
public class RunCamera: MonoBehaviour
{
    public CameraModule positionComputer;
    public CameraShakerModule shakeModule;

    Vector3 __initialPosition;
    private Transform __transform;

    public Transform CameraTransform
    {
        get { return __transform; }
        private set { __transform = value; }
    }

    public void Awake()
    {
        // Caches the transform and records the starting position; reset returns to it.
        CameraTransform = base.transform;
        __initialPosition = CameraTransform.position;
    }

    private void OnEnable()
    {
        reset();
    }

    public void reset()
    {
        positionComputer.reset();
        CameraTransform.position = __initialPosition;
    }
    
    public void LateUpdate()
    {
        Vector2 position = positionComputer.computePosition();

        CameraTransform.position = new Vector3(position.x, position.y, __initialPosition.z);
    }

    /// <summary>
    /// Forwarded down the module chain to the frame module, which uses it for the intro clamp.
    /// </summary>
    public void setIntroMinCameraX(float minX)
    {
        positionComputer.init(minX);
    }

    /// <summary>
    /// Wraps the current module in the shaker. Calling it again while shaking keeps the existing
    /// wrap.
    /// </summary>
    public void startCameraTrembling(float duration)
    {
        if (positionComputer != shakeModule)
        {
            shakeModule.cameraModule = positionComputer;
            positionComputer = shakeModule;
        }
        
        // Each call starts its own timer, and whichever timer finishes first unwraps the shaker.
        StartCoroutine(stopShakingDuration(duration));
    }

    private System.Collections.IEnumerator stopShakingDuration(float duration)
    {
        yield return new WaitForSeconds(duration);
        
        stopShaking();
    }

    private void stopShaking()
    {
        //Only stop shaking if start event is the last event
        if (positionComputer == shakeModule)
        {
            // Restores the module that the shaker wrapped.
            positionComputer = shakeModule.cameraModule;
        }
    }
}
