/*
 * Converts distances between pixels and meters with a fixed factor of 0.018 meters per pixel. It
 * also measures the horizontal extent of a transform hierarchy, taken as the leftmost and
 * rightmost edges of the bounding rectangles of all its exSprite components, recursively.
 */
using UnityEngine;

public static class DistanceConverter
{		
	public static float DistancePixelsToMeters(float iDistancePixel)
	{
		return iDistancePixel * 0.018f;
	}
	
	public static int DistanceMetersToPixels(int iDistancePixel)
	{
		// The cast truncates toward zero: 1 meter is 55.6 pixels and becomes 55.
		return (int)(iDistancePixel / 0.018f);
	}
		
	public static int GetGameObjectWidth(Transform iTransform)
	{
		float lLeftPosition = Mathf.Infinity;
		float lRightPosition = Mathf.NegativeInfinity;
		// The bounds start at +infinity and -infinity, so the first sprite found sets both edges.
		RecursiveGetPrefabSize(iTransform, ref lLeftPosition, ref lRightPosition);
		return (int)(lRightPosition - lLeftPosition);
	}
		
	public static void		RecursiveGetPrefabSize(Transform iPrefab, ref float ioLeftPosition, ref float ioRightPosition)
	{
		// A node whose layer equals the ignore layer contributes no sprite, but its children are
		// still visited below.
		if (iPrefab.gameObject.layer == 0 ||
			iPrefab.gameObject.layer != LayerManager.IgnoreDecorBlocSizeLayer)
		{
			// Get sprite current plane data
			exSprite lSprite = iPrefab.GetComponent<exSprite>();
			if (lSprite)
			{
				// Replace left position
				if (iPrefab.position.x + lSprite.boundingRect.x < ioLeftPosition)
				{
					float lPositionBackGround = iPrefab.position.x + lSprite.boundingRect.x;
					ioLeftPosition = lPositionBackGround;
				}
				
				// Replace right position
				if (iPrefab.position.x + lSprite.boundingRect.x + lSprite.boundingRect.width > ioRightPosition)
				{
					float lPositionBackGround = iPrefab.position.x + lSprite.boundingRect.x + lSprite.boundingRect.width;
					ioRightPosition = lPositionBackGround;
				}
			}
		}
		
		// Loop on each children
		for (int i = 0; i < iPrefab.childCount; i++)
		{
			RecursiveGetPrefabSize(iPrefab.GetChild(i), ref ioLeftPosition, ref ioRightPosition);
		}
    }	
}
