/*
 * Draws an integer with one quad-mesh child per decimal place, built from a font's glyphs. Start
 * builds eleven shared meshes, ten digit glyphs plus a default glyph at index 10, then creates
 * _digitCount children. setValue fills places least significant first and adds children when the
 * number needs more places.
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/UI/UINumericText")]
public class UINumericText : MonoBehaviour
{
	[SerializeField]
	private UIFont _font;

	[SerializeField]
	private int _digitCount;

	private Mesh[] _digitMeshes = new Mesh[11];

	private System.Collections.Generic.List<UIDigit> _digits = new System.Collections.Generic.List<UIDigit>(8);

	public void Start()
	{
		Rect uvRect = _font.uvRect;
		for (int i = 0; i < 10; i++)
		{
			// Digit i uses the glyph at character code 48 + i.
			_digitMeshes[i] = buildMesh(i, _font.nguiFont.GetGlyph(48 + i), uvRect);
		}
		_digitMeshes[10] = buildMesh(10, _font.nguiFont.GetGlyph(112), uvRect);
		for (int j = 0; j < _digitCount; j++)
		{
			_digits.Add(createNewDigit(j));
		}
	}

	private Mesh buildMesh(int i, BMGlyph glyph, Rect fontUvRect)
	{
		int size = _font.nguiFont.size;
		// Vertices are divided by the font size, which the child's localScale multiplies back; a
		// size of 0 or less leaves pixel units.
		Vector2 qSize = ((size <= 0) ? Vector2.one : new Vector2(1f / (float)size, 1f / (float)size));
		float left = qSize.x * (float)glyph.offsetX;
		float top = 0f - qSize.y * (float)glyph.offsetY;
		float right = left + qSize.x * (float)glyph.width;
		float bottom = top - qSize.y * (float)glyph.height;
		Vector3[] vertices = new Vector3[4]
		{
			new Vector3(left, top, 0f),
			new Vector3(right, top, 0f),
			new Vector3(right, bottom, 0f),
			new Vector3(left, bottom, 0f)
		};
		// Glyph pixel coordinates are mapped into the font's rect within the atlas, with v counted
		// down from the rect's top edge.
		float uPerPixel = fontUvRect.width / (float)_font.texWidth;
		float vPerPixel = fontUvRect.height / (float)_font.texHeight;
		float uLeft = fontUvRect.xMin + uPerPixel * (float)glyph.x;
		float vTop = fontUvRect.yMax - vPerPixel * (float)glyph.y;
		float uRight = uLeft + uPerPixel * (float)glyph.width;
		float vBottom = vTop - vPerPixel * (float)glyph.height;
		Vector2[] uv = new Vector2[4]
		{
			new Vector2(uLeft, vTop),
			new Vector2(uRight, vTop),
			new Vector2(uRight, vBottom),
			new Vector2(uLeft, vBottom)
		};
		int[] triangles = new int[6] { 0, 1, 2, 0, 2, 3 };
		return new Mesh
		{
			vertices = vertices,
			uv = uv,
			triangles = triangles
		};
	}

	public void setValue(int value)
	{
		int digitId = 0;
		// Example: 307 with two children shows 7 and 0, then adds a third child for 3. A value of
		// 0 or below skips this loop, so every place shows the default.
		while (value > 0)
		{
			int digit = value % 10;
			if (_digits.Count == digitId)
			{
				_digits.Add(createNewDigit(digitId));
			}
			_digits[digitId].showDigit(digit);
			digitId++;
			value /= 10;
		}
		// Places beyond the value's length show the default; 5 on three children shows 5, then two
		// defaults.
		while (digitId < _digits.Count)
		{
			_digits[digitId++].showDefaultvalue();
		}
	}

	private UIDigit createNewDigit(int index)
	{
		GameObject gameObject = new GameObject("Digit " + (int)Mathf.Pow(10f, index));
		gameObject.transform.parent = base.transform;
		gameObject.layer = base.gameObject.layer;
		gameObject.AddComponent<MeshFilter>();
		MeshRenderer meshRenderer = gameObject.AddComponent<MeshRenderer>();
		meshRenderer.material = _font.atlas.spriteMaterial;
		// Each place sits one glyph advance further left, and the child is named by its place
		// value, so index 2 gives "Digit 100".
		gameObject.transform.localPosition = new Vector3((float)(-index * _font.nguiFont.GetGlyph(48).advance), 0f, 0f);
		gameObject.transform.localScale = new Vector3((float)_font.nguiFont.size, (float)_font.nguiFont.size, 0f);
		UIDigit digit = gameObject.AddComponent<UIDigit>();
		digit.setup(_digitMeshes);
		return digit;
	}
}
