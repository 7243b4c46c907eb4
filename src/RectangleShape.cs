/*
 * A rectangle in the object's local space, given by half extents around center, that tests overlap
 * with a circle. getRadius returns the bounding-circle radius cached by updateRadius. It is 0
 * until updateRadius runs and is stale after the half extents change.
 */
using UnityEngine;

[AddComponentMenu("Box2D/Rectangle")]
public class RectangleShape : Shape
{
	private	float	outterRadius;
	
	public float halfWidth = 0.5f;
	public float halfHeight = 0.5f;
			
	public override float getRadius()
	{
		return outterRadius;
	}

	public override void updateRadius()
	{
		// This is the half-diagonal: half extents of 3 and 4 give 5.
		outterRadius = Mathf.Sqrt(halfWidth*halfWidth + halfHeight*halfHeight);
	}

	public override bool collideWith(CircleShape circle)
	{
    	// The circle's centre is moved into this object's local space, so the tests below work on
    	// an axis-aligned box even when the object is rotated.
    	Vector3 circlePos = transform.InverseTransformPoint(circle.worldPosition);
		
	    // Calculer distance selon axe X
	    float deltaX = Mathf.Abs(circlePos.x - center.x);
	    // Calculer distance selon axe Y
	    float deltaY = Mathf.Abs(circlePos.y - center.y);
		
	    // Les deux box ne se touchent pas
	    if (deltaX > halfWidth + circle.radius ||
            deltaY > halfHeight + circle.radius)
	    {
	        return false;
	    }
	
		// Les deux box se touchent
		if (deltaX <= halfWidth || 
			deltaY <= halfHeight)
		{
			return true;
		}
		
		// Collision en coins
		float cornerX = deltaX - halfWidth;
		float cornerY = deltaY - halfHeight;
		bool areColliding = (cornerX*cornerX + cornerY*cornerY <= circle.radius*circle.radius);
		return areColliding;
	}
	
	//Gizmos
		
    void OnDrawGizmos()
    {
	    Gizmos.color = colliding?Color.green:Color.magenta;
	    // Drawing through the local-to-world matrix rotates and scales the cube with the object.
	    // The matrix is reset afterwards so later gizmos are not affected.
	    Gizmos.matrix = transform.localToWorldMatrix;
	    Gizmos.DrawWireCube(center, new Vector3(halfWidth*2, halfHeight*2, 1));
	    Gizmos.matrix = Matrix4x4.identity;
    }
}
