/*
 * Circle shape whose radius is the serialized field; it detects overlap with another circle by
 * comparing the squared distance between centres with the squared sum of the radii.
 */
using UnityEngine;

[AddComponentMenu("Box2D/Circle")]
public class CircleShape : Shape
{
	public float radius = 0.5f;
	
	public override float getRadius()
    {
        return radius;
    }
	
	public override bool collideWith(CircleShape circle)
	{
		Vector2 sum = new Vector2(circle.worldPosition.x-worldPosition.x, circle.worldPosition.y-worldPosition.y);
		float addRad = circle.radius+radius;
		// The squared form avoids a square root. Centres 3 and 4 apart (squared 25) with radii 2
		// and 2 (squared sum 16) do not collide, and exact touching counts as no collision.
		return (sum.SqrMagnitude() < addRad*addRad);
	}
	
	public override void updateRadius()
	{
		
	}
	
	void OnDrawGizmos()
    {
	    Gizmos.color = colliding?Color.green:Color.magenta;
	    Gizmos.DrawWireSphere(transform.TransformPoint(center), radius*transform.localScale.x);
    }
}
