/*
 * CameraSmoother that applies a caller-supplied Interpolator to each axis, from the previous to
 * the new position with a fixed factor. It keeps no state between calls, so reset has nothing to
 * clear.
 */
using UnityEngine;

public class InterpolatingSmoother : CameraSmoother
{
    private float interpolationFactor;
    private Interpolator interpolator;

    public InterpolatingSmoother(Interpolator interpolator, float interpolationFactor)
    {
        this.interpolationFactor = interpolationFactor;
        this.interpolator = interpolator;
    }

    public Vector2 smooth(Vector2 newPosition, Vector2 previousPosition)
    {
        // Each axis is computed independently with the same factor.
        float x = interpolator(previousPosition.x, newPosition.x, interpolationFactor);
        float y = interpolator(previousPosition.y, newPosition.y, interpolationFactor);
        return new Vector2(x, y);
    }

    public void reset()
    {
        
    }
}
