/*
 * Abstract base for the collision shapes. It holds a local center, a world position refreshed by
 * updatePosition, a colliding flag, and block-index and frame fields that are kept at runtime
 * only. Subclasses supply the bounding radius, the circle test and the radius refresh.
 */
using UnityEngine;

public abstract class Shape : MonoBehaviour {

	[System.NonSerialized]
	public bool colliding = false;
	public bool isDynamic;
	
	public Vector2 center;
	[System.NonSerialized]
	public Vector2 worldPosition;
	

	[System.NonSerialized]
	public int				minBlockIndex;
	[System.NonSerialized]
	public int				maxBlockIndex;
	[System.NonSerialized]
	public int				lastTestedFrame;

	public abstract float getRadius();
	public abstract bool collideWith(CircleShape circle);
	public abstract void updateRadius();

	public void updatePosition()
	{
	    // TransformPoint applies position, rotation and scale; the z component is dropped.
	    Vector3 worldPos = transform.TransformPoint(center);
	    worldPosition = new Vector2(worldPos.x, worldPos.y);
	}
}
