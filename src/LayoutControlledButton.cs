/*
 * Contract for buttons that the home layout positions: localize, measure width, place from a left
 * edge and return the right edge, and report whether the button can be stretched.
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/UI/LayoutControlledButton")]
public abstract class LayoutControlledButton :MonoBehaviour
{
	public abstract void localise ();
	public abstract float getTextWidth ();
	public abstract float placeAndResize (float leftX, float additionalSize);
	public abstract bool isResizable ();
}
