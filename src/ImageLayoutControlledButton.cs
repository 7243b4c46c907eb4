/*
 * A layout-controlled button whose width comes from its scaled background sprite. It has no text
 * to localize and reports itself as not resizable, so the layout only moves it.
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/UI/ImageLayoutControlledButton")]
public class ImageLayoutControlledButton: LayoutControlledButton 
{
	[SerializeField]
	private UISprite _background;

	public override void localise()
	{
		//do nothing
	}

	public override float getTextWidth()
	{
		return _background.width * _background.transform.localScale.x;
	}

	/// <summary>
	/// additionalSize is ignored. The button is centred on the span from leftX to leftX plus its
	/// width. Example: leftX 10 and width 40 give x 30 and return 50 as the next left edge.
	/// </summary>
	public override float placeAndResize(float leftX, float additionalSize)
	{
		float width = getTextWidth();
		
		Vector3 finalPos = transform.localPosition;
		float rightX = leftX + width;
		finalPos.x = (leftX + rightX)/2;
		
		transform.localPosition = finalPos;
		return rightX;
	}

	public override bool isResizable()
	{
		return false;
	}
}
