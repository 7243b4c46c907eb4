// Stand-in for ex2D 1.x sprites (not ex2D's code): planes, sprites, sprite fonts and atlases that hold their values; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class exPlane : MonoBehaviour
{
	public float width { get; set; }
	public float height { get; set; }
	// Local bounds, centred on the object.
	public Rect boundingRect { get { return new Rect(-width / 2f, -height / 2f, width, height); } }
	// Applies pending changes to the mesh; there is no mesh here.
	public void Commit() { }
}

public class exSpriteBase : exPlane
{
	public Vector2 scale { get; set; } = Vector2.one;
	// Mirrors the sprite horizontally.
	public void HFlip() { scale = new Vector2(-scale.x, scale.y); }
}

public class exSprite : exSpriteBase
{
	[SerializeField] private exAtlas atlas_;
	public int index { get; private set; } = -1;
	public Color color { get; set; } = Color.white;
	// A sprite always has an atlas: a blank one when none was given.
	public exAtlas atlas { get { if (atlas_ == null) atlas_ = new exAtlas(); return atlas_; } }

	public void SetSprite(exAtlas atlas, int index, bool checkSize)
	{
		atlas_ = atlas;
		this.index = index;
	}
}

public class exAtlas : ScriptableObject
{
	// Names of the atlas elements, by index.
	public List<string> elementNames = new List<string>();
	public int GetIndexByName(string name) { return elementNames.IndexOf(name); }
}

public class exBitmapFont : ScriptableObject
{
	// Character advance and line height in pixels.
	public int charWidth = 16, lineHeight = 32;
}

public class exSpriteFont : exSpriteBase
{
	public string text { get; set; } = "";
	public exBitmapFont fontInfo { get; set; }

	// Per-line widths (xList) and tops (yList), the longest and summed line widths, and the block size, from the font's metrics.
	public void CalculateSize(out float[] xList, out float[] yList, out float lineWidthMax, out float lineWidthSum, out float width, out float height)
	{
		exBitmapFont font = fontInfo != null ? fontInfo : new exBitmapFont();
		string[] lines = (text ?? "").Split('\n');
		xList = new float[lines.Length];
		yList = new float[lines.Length];
		lineWidthMax = lineWidthSum = 0f;
		for (int i = 0; i < lines.Length; i++)
		{
			xList[i] = lines[i].Length * font.charWidth * scale.x;
			yList[i] = -i * font.lineHeight * scale.y;
			lineWidthMax = Mathf.Max(lineWidthMax, xList[i]);
			lineWidthSum += xList[i];
		}
		width = lineWidthMax;
		height = lines.Length * font.lineHeight * scale.y;
	}
}
