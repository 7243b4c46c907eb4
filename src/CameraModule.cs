/*
 * Base for camera position providers: computePosition returns the camera centre, while reset and
 * init prepare the provider.
 */
using UnityEngine;

public abstract class CameraModule : MonoBehaviour
{
    public abstract Vector2 computePosition();
    public abstract void reset();
    public abstract void init(float minX);
}
