/*
 * A resizable layout button sized by its localized label. Its width is the label's rendered width
 * times its scale. Placement adds the layout's extra share, centres the button on the resulting
 * span and stretches the background to match.
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/UI/TextLayoutControlledButton")]
public class TextLayoutControlledButton: LayoutControlledButton 
{
	//Members
	[SerializeField]
	private Transform _background;

	[SerializeField]
	private UILabel _label;

	[SerializeField]
	private string _localisationKey;

	//Public methods
	public override void localise()
	{
		_label.text = Localizer.Get(_localisationKey);
	}

	public override float getTextWidth()
	{
		return _label.finalSize.x * _label.transform.localScale.x;
	}
	
	public override float placeAndResize(float leftX, float additionalSize)
	{
		float width = getTextWidth();

		Vector3 finalPos = transform.localPosition;
		// Example: leftX 0, label width 80 and additionalSize 20 give a background x scale of 100
		// and a centre at x 50, and return 100.
		float rightX = leftX + (width + additionalSize);
		finalPos.x = (leftX + rightX) / 2;

		transform.localPosition = finalPos;
		
		Vector3 scale = _background.localScale;
		scale.x = width + additionalSize;
		_background.localScale = scale;

		return rightX;
	}

	public override bool isResizable()
	{
		return true;
	}
}
