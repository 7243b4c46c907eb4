/*
 * Shows a shield-bonus counter that pops up near the left edge, drifts, then slides off-screen.
 * init must run first: it records the parent and position, stores the completion callback and sets
 * the localized text with literal "\n" turned into line breaks. When the sequence ends, reset
 * restores parent, zero scale and position before the callback runs.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

public class PizzaShieldBonusAnim : MonoBehaviour
{
	[SerializeField]
	private exSpriteFont m_fontCount;

	[SerializeField]
	private exSpriteFont m_bonusShieldText;

	private Sequence _textAnimationSequence;

	private Transform _cachedTransform;

	private Transform _cachedRunnerTransform;

	private Vector3 _initialLocalPosition;

	private Action _onCompleteAction;

	public void init(Action iOnComplete)
	{
		_cachedTransform = base.transform;
		_cachedRunnerTransform = _cachedTransform.parent;
		_initialLocalPosition = _cachedTransform.localPosition;
		_onCompleteAction = iOnComplete;
		m_bonusShieldText.text = Localizer.Get("ingame.bonusShield").Replace("\\n", "\n");
	}

	public void reset()
	{
		_cachedTransform.parent = _cachedRunnerTransform;
		_cachedTransform.localScale = Vector3.zero;
		_cachedTransform.localPosition = _initialLocalPosition;
		// Stops an animation still in progress when reset is called directly.
		if (_textAnimationSequence != null)
		{
			HOTween.Kill(_textAnimationSequence);
		}
	}

	public void playAnimation()
	{
		// Half the virtual width left of centre plus 300. A width of 1280 gives -640 + 300 = -340.
		float positionX = (0f - UIManager.VirtualScreenSize.x) * 0.5f + 300f;
		int shieldsCollected = MGame.runContext.ShieldsCollected;
		// Counts of 10 or more shift 20 units further right.
		if (shieldsCollected >= 10)
		{
			positionX += 20f;
		}
		_cachedTransform.parent = GameManager.CameraFollow.CameraTransform;
		_cachedTransform.localPosition = new Vector3(positionX, _cachedTransform.localPosition.y, _initialLocalPosition.z);
		m_fontCount.text = shieldsCollected.ToString();
		// The sequence pops to 1.2 in 0.3 s, settles to 1 in 0.2 s, drifts 20 units right over 1
		// s, then slides to 200 units past the left edge in 0.5 s.
		_textAnimationSequence = new Sequence(new SequenceParms().OnComplete(onAnimationComplete));
		_textAnimationSequence.Append(HOTween.To(_cachedTransform, 0.3f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f)).Ease(EaseType.EaseOutQuad)));
		_textAnimationSequence.Append(HOTween.To(_cachedTransform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutQuad)));
		_textAnimationSequence.Append(HOTween.To(_cachedTransform, 1f, new TweenParms().Prop("localPosition", new Vector3(_cachedTransform.localPosition.x + 20f, _cachedTransform.localPosition.y, _cachedTransform.localPosition.z)).Ease(EaseType.EaseOutQuad)));
		_textAnimationSequence.Append(HOTween.To(_cachedTransform, 0.5f, new TweenParms().Prop("localPosition", new Vector3((0f - UIManager.VirtualScreenSize.x) * 0.5f - 200f, _cachedTransform.localPosition.y, _cachedTransform.localPosition.z)).Ease(EaseType.EaseOutQuad)));
		_textAnimationSequence.Play();
	}

	private void onAnimationComplete()
	{
		reset();
		_onCompleteAction();
	}
}
