/*
 * Lays out the active buttons in a row between _leftX and _rightX. A first pass localizes the
 * buttons, sums their widths and counts the resizable ones. The space left after widths and gaps
 * is then split equally among the resizable buttons. A second pass places each button from the
 * left, adds its collider and steps past the gap.
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/UI/HomeButtonsLayoutManager")]
public class MHomeButtonsLayoutManager: MonoBehaviour
{
	//Members
	[SerializeField]
	private LayoutControlledButton[] _buttonsToLayout;
	
	[SerializeField]
	private int _leftX;
	
	[SerializeField]
	private int _rightX;
	
	[SerializeField]
	private int _gap;
	
	//Public methods
	public void doLayout()
	{
		int nbLines = 0;
		int nbVisibleItems = 0;
		
		float totalTextWidth = 0;
		
		//Compute width of all items
		foreach( LayoutControlledButton button in _buttonsToLayout )
		{
			if(!ObjectHelper.GetActive(button.gameObject))
			{
				continue;
			}

			nbVisibleItems ++;

			//Set Text
			button.localise();

			// Get Text width
			float width = button.getTextWidth();
			
			if( button.isResizable() )
			{
				nbLines += 1;
			}
			
			totalTextWidth += width;
		}

		//Compute Gap
		float totalWidthAvailable = _rightX - _leftX ;
		float totalWidthLeftToGap = totalWidthAvailable - totalTextWidth ;
		totalWidthLeftToGap -= ( nbVisibleItems - 1 ) * _gap;
		
		// Example: left 0, right 600, gap 10, active widths 100, 100 and 80, two of them
		// resizable: 600 - 280 - 20 = 300, so each resizable button gets 150. If the share is
		// negative, resizable buttons shrink. When none is resizable, the share is never applied.
		float totalWidthLeftToGapPerLine = totalWidthLeftToGap / nbLines ;
		
		//place
		float currentLeftX = _leftX;
		
		foreach( LayoutControlledButton button in _buttonsToLayout )
		{
			if(!ObjectHelper.GetActive(button.gameObject))
			{
				continue;
			}

			float additionalSize = button.isResizable() ? 
				totalWidthLeftToGapPerLine : 
					0f;

			// Each button returns its right edge, which becomes the next left edge once the gap is
			// added.
			currentLeftX = button.placeAndResize(currentLeftX, additionalSize);
			
			ObjectHelper.AddWidgetCollider(button.gameObject);

			currentLeftX += _gap;
		}
	}
}
