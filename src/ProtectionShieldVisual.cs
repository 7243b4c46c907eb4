/*
 * Animates the shield sprite shown while a shield boost is active. start pops it in from 1.5×
 * scale and transparent over 0.5 s. stop either hides it at once or grows it to 4× while fading,
 * then deactivates it. Between those, Update wobbles the scale. isAnimating keeps Update from
 * overwriting a running tween.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class ProtectionShieldVisual : MonoBehaviour
{
	const float WOBBLE_SCALE = 0.5f;
	const float WOBBLE_AMPLITUDE = 0.02f;
	const float WOBBLE_PERIOD = 0.4f;

	Vector3 initialScale;
	Color initialColor;
	bool isAnimating;

	void Awake()
	{
		initialColor = GetComponent<exSprite>().color;
		initialScale = transform.localScale;
	}

	public void start()
	{
		gameObject.SetActive(true);
		exSprite exSprite = GetComponent<exSprite>();
		exSprite.color = initialColor;
		transform.localScale = initialScale;
		isAnimating = true;
		TweenParms tweenParams = new TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f, 1f)).OnComplete(() => { isAnimating = false; });
		HOTween.From(transform, WOBBLE_SCALE, tweenParams);
		HOTween.From(exSprite, WOBBLE_SCALE, "color", new Color(initialColor.r, initialColor.g, initialColor.b, 0f));
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.FxGuardHit, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 0.7f);
	}

	/// <summary>
	/// hasBeenUsed only decides whether the hit sound plays.
	/// </summary>
	public void stop(bool immediate, bool hasBeenUsed)
	{
		if (immediate)
		{
			gameObject.SetActive(false);
		}
		else
		{
			isAnimating = true;
			exSprite exSprite = GetComponent<exSprite>();
			TweenParms tweenParams = new TweenParms().Ease(EaseType.EaseInCubic).Prop("localScale", new Vector3(4f, 4f, 1f)).OnComplete(() => { gameObject.SetActive(false); });
			HOTween.To(transform, WOBBLE_SCALE, tweenParams);
			HOTween.To(exSprite, WOBBLE_SCALE, "color", new Color(initialColor.r, initialColor.g, initialColor.b, 0f));
			if (hasBeenUsed)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.FxRunnerHit, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 0.7f);
			}
		}
	}
	
	///
	/// Scale wobbling behaviour
	///
	public void Update()
	{
		if (isAnimating)
		{
			return;
		}

		// The scale swings between 0.98 and 1.02 every 0.4 s, around 1 regardless of initialScale.
		// For example, at t = 0.1 s the cosine is 0 and the scale is 1.
		float sin = Mathf.Cos(Time.time / WOBBLE_PERIOD * 2f * Mathf.PI );
		float scale = 1 + WOBBLE_AMPLITUDE * sin;
		transform.localScale = new Vector3(scale, scale, 1);
	}
}
