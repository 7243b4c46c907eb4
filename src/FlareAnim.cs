/*
 * Loops a flare while enabled: it waits a random delay, then tweens a color's alpha from opacity.x
 * to opacity.y over half a second and back again. iTween's onComplete callbacks chain
 * startOpacityIn, startOpacityOut and opacityComplete into that cycle, and OnDisable stops the
 * tweens.
 */
using System.Collections;
using UnityEngine;

public class FlareAnim : MonoBehaviour
{
	public float minDelay;

	public float maxDelay;

	public Vector2 opacity;

	private UISprite _sprite;

	private void Awake()
	{
		_sprite = GetComponent<UISprite>();
		// Starts invisible, so nothing shows before the first random delay ends.
		_sprite.alpha = 0f;
	}

	private void OnEnable()
	{
		opacityComplete();
	}

	private void startOpacityIn()
	{
		iTween.ValueTo(base.gameObject, iTween.Hash("from", new Color(1f, 1f, 1f, opacity.x), "to", new Color(1f, 1f, 1f, opacity.y), "time", 0.5f, "easetype", iTween.EaseType.linear, "onUpdate", "updateOpacity", "onComplete", "startOpacityOut"));
	}

	private void startOpacityOut()
	{
		iTween.ValueTo(base.gameObject, iTween.Hash("from", new Color(1f, 1f, 1f, opacity.y), "to", new Color(1f, 1f, 1f, opacity.x), "time", 0.5f, "easetype", iTween.EaseType.linear, "onUpdate", "updateOpacity", "onComplete", "opacityComplete"));
	}

	private void OnDisable()
	{
		iTween.Stop(base.gameObject);
	}

	private void opacityComplete()
	{
		StartCoroutine(waitAndStartOpacityCoroutine());
	}

	private IEnumerator waitAndStartOpacityCoroutine()
	{
		// A fresh delay between minDelay and maxDelay is drawn for each cycle.
		yield return new WaitForSeconds(Random.Range(minDelay, maxDelay));
		startOpacityIn();
	}
}
