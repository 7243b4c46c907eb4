/*
 * Contract that turns a new target camera position into a smoothed one and resets any state it
 * keeps.
 */
using UnityEngine;

public interface CameraSmoother
{
    Vector2 smooth(Vector2 newPosition, Vector2 previousPosition);
    void reset();
}
