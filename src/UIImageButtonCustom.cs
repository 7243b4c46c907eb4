using UnityEngine;

/// <summary>
/// Image button: shows normalSprite on its target sprite, pressedSprite while pressed. A disabled
/// component no longer swaps sprites (callers also turn its collider off).
/// </summary>
public class UIImageButtonCustom : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string pressedSprite;

	void OnEnable()
	{
		if (target != null && !string.IsNullOrEmpty(normalSprite))
		{
			target.spriteName = normalSprite;
		}
	}

	void OnPress(bool pressed)
	{
		if (enabled && target != null)
		{
			target.spriteName = pressed ? pressedSprite : normalSprite;
			target.MakePixelPerfect();
		}
	}
}
