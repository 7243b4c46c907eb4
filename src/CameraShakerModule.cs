/*
 * Wraps another CameraModule and adds a sine-shaped horizontal offset of up to amplitude to each
 * position it returns. init is forwarded, and reset does nothing.
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/Camera/Shake Module")]
public class CameraShakerModule : CameraModule
{
    public CameraModule cameraModule;
    
    private float __x;
    
    public float amplitude = 10;
    public float frequency = 100;
    
    public override Vector2 computePosition()
    {
        Vector2 position = cameraModule.computePosition();
        __x += Time.fixedTime;

        position.x += amplitude * Mathf.Sin(frequency * __x);

        return position;
    }

    public override void reset()
    {
    }

    public override void init(float minX)
    {
        cameraModule.init(minX);
    }
}
