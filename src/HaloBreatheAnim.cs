/*
 * Makes a halo pulse while enabled. It ping-pongs the scale between scale.x and scale.y and the
 * color alpha between opacity.x and opacity.y, one second per leg. A pair with equal ends is left
 * alone. OnDisable stops both tweens.
 */
using UnityEngine;

public class HaloBreatheAnim : MonoBehaviour
{
	public Vector2 scale;

	public Vector2 opacity;

	private exSprite _sprite;

	private void Awake()
	{
		_sprite = GetComponent<exSprite>();
		// Starts at scale.x so the first leg grows from the low end.
		if (scale.x != scale.y)
		{
			base.transform.localScale = new Vector3(scale.x, scale.x, scale.x);
		}
	}

	private void OnEnable()
	{
		if (scale.x != scale.y)
		{
			iTween.ScaleTo(base.gameObject, iTween.Hash("scale", new Vector3(scale.y, scale.y, scale.y), "time", 1f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
		}
		if (opacity.x != opacity.y)
		{
			iTween.ValueTo(base.gameObject, iTween.Hash("from", new Color(1f, 1f, 1f, opacity.x), "to", new Color(1f, 1f, 1f, opacity.y), "time", 1f, "loopType", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutSine, "onUpdate", "updateTorchHaloOpacity"));
		}
	}

	private void OnDisable()
	{
		iTween.Stop(base.gameObject);
	}

	private void updateTorchHaloOpacity(Color iColor)
	{
		_sprite.color = iColor;
	}
}
