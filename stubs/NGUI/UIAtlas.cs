// Stand-in for NGUI 2.x atlases and bitmap fonts as the game's customised NGUI has them (not NGUI's code): sprite and glyph tables; missing entries read as blank ones.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[Serializable]
	public class Sprite
	{
		public string name = "";
		public Rect outer;
		public Rect inner;
	}

	[SerializeField] private Material material;
	public List<Sprite> spriteList = new List<Sprite>();

	public Material spriteMaterial { get { return material; } set { material = value; } }

	// The named sprite; a blank one (added to the list) when the atlas has no such art.
	public Sprite GetSprite(string name)
	{
		Sprite s = spriteList.Find(x => x.name == name);
		if (s == null) spriteList.Add(s = new Sprite { name = name });
		return s;
	}
}

public class UIFont : MonoBehaviour
{
	[SerializeField] private UIAtlas mAtlas;
	[SerializeField] private BMFont mFont = new BMFont();
	[SerializeField] private Rect mUVRect = new Rect(0f, 0f, 1f, 1f);
	[SerializeField] private UIFont mReplacement;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	// The customised NGUI's name for the font's glyph data.
	public BMFont nguiFont { get { return mFont; } }
	// Labels using this font print with the replacement (a language's own font) when set.
	public UIFont replacement { get { return mReplacement; } set { mReplacement = value; } }
	public int texWidth { get { return mFont.texWidth; } set { mFont.texWidth = value; } }
	public int texHeight { get { return mFont.texHeight; } set { mFont.texHeight = value; } }
	public Rect uvRect { get { return mUVRect; } set { mUVRect = value; } }
}

[Serializable]
public class BMFont
{
	public int size = 32;
	public int texWidth = 512, texHeight = 512;
	private readonly Dictionary<int, BMGlyph> glyphs = new Dictionary<int, BMGlyph>();

	// The glyph of a character code; a blank one (kept) when the font has no such glyph.
	public BMGlyph GetGlyph(int index)
	{
		BMGlyph g;
		if (!glyphs.TryGetValue(index, out g)) glyphs[index] = g = new BMGlyph { index = index };
		return g;
	}

	// Advance of a character in units of the font size; half the size when the font has no real glyph for it.
	internal float Advance(int ch)
	{
		BMGlyph g;
		return glyphs.TryGetValue(ch, out g) && g.advance > 0 && size > 0 ? (float)g.advance / size : 0.5f;
	}
}

[Serializable]
public class BMGlyph
{
	public int index, x, y, width, height, offsetX, offsetY, advance;
}
