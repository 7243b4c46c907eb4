// Stand-in for NGUI 2.x widgets as the game's customised NGUI has them (not NGUI's code): labels, sprites and textures hold what they show; ScreenDump prints them.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] private Color mColor = Color.white;
	[SerializeField] private Material mMat;
	[SerializeField] private Texture mTex;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = Mathf.Clamp01(value); } }
	public Material material { get { return mMat; } set { mMat = value; } }
	public Texture mainTexture { get { return mTex != null ? mTex : mMat != null ? mMat.mainTexture : null; } set { mTex = value; } }

	// Snaps the widget to whole pixels (and, for sprites, to the sprite's own pixel size).
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}
}

public class UILabel : UIWidget
{
	[SerializeField] private string mText = "";
	[SerializeField] private UIFont mFont;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public UIFont font { get { return mFont; } set { mFont = value; } }

	// Printed size in units of the font size (widest line in glyph advances, line count): times localScale gives pixels.
	public Vector2 finalSize { get { return PrintedSize(); } }

	private Vector2 PrintedSize()
	{
		UIFont f = mFont;
		while (f != null && f.replacement != null && f.replacement != f) f = f.replacement;
		BMFont bm = f != null ? f.nguiFont : null;
		string[] lines = mText.Split('\n');
		float widest = 0f;
		foreach (string line in lines)
		{
			float w = 0f;
			foreach (char ch in line) w += bm != null ? bm.Advance(ch) : 0.5f;
			widest = Mathf.Max(widest, w);
		}
		return new Vector2(widest, lines.Length);
	}
}

public class UISprite : UIWidget
{
	[SerializeField] private UIAtlas mAtlas;
	[SerializeField] private string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	// Displayed width: in NGUI 2 a widget's size is its local scale.
	public float width { get { return transform.localScale.x; } }

	public UIAtlas.Sprite GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UIAtlas.Sprite s = GetAtlasSprite();
		if (s != null && s.outer.width > 0f && s.outer.height > 0f)
			transform.localScale = new Vector3(s.outer.width, s.outer.height, 1f);
	}
}

public class UITexture : UIWidget { }
