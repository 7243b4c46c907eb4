/*
 * CameraSmoother that eases each axis independently with its own DampedValue. previousPosition is
 * ignored because the damped values keep their own state, and reset clears both.
 */
using UnityEngine;

public class DampedSmoother : CameraSmoother
{
    private DampedValue easeX;
    private DampedValue easeY;
    
    public DampedSmoother(float xDuration, float yDuration)
    {
        easeX = new DampedValue(xDuration, 0f);
        easeY = new DampedValue(yDuration, 0f);
    }

    public Vector2 smooth(Vector2 newPosition, Vector2 previousPosition)
    {
        easeX.setTarget(newPosition.x);
        easeY.setTarget(newPosition.y);

        return new Vector2((float) easeX.getValue(), (float) easeY.getValue());
    }

    public void reset()
    {
        easeX.reset();
        easeY.reset();
    }
}
