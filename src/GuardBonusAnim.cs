/*
 * Shows a diamond that rises above the runner while fading in and out. reset hides it and restores
 * its original parent, position and half scale. playAnimation reparents it to GameManager.Runner
 * for the rise, and onAnimationComplete hands it back to the cached parent.
 */
using Holoville.HOTween;
using UnityEngine;

public class GuardBonusAnim : MonoBehaviour
{
	private Transform _cachedTransform;

	private Transform _cachedRunnerTransform;

	[SerializeField]
	private float m_offsetY = 144f;

	private exSprite _diamondSprite;

	private Vector3 _diamondAnimInitialLocalPosition;

	private void init()
	{
		_diamondSprite = GetComponent<exSprite>();
		_cachedTransform = base.transform;
		_cachedRunnerTransform = _cachedTransform.parent;
		// The parent and local position seen on the first reset become the rest state that every
		// later reset restores.
		_diamondAnimInitialLocalPosition = _cachedTransform.localPosition;
	}

	public void reset()
	{
		if (_diamondSprite == null)
		{
			init();
		}
		_diamondSprite.color = new Color(_diamondSprite.color.r, _diamondSprite.color.g, _diamondSprite.color.b, 0f);
		_cachedTransform.parent = _cachedRunnerTransform;
		_cachedTransform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		_cachedTransform.localPosition = _diamondAnimInitialLocalPosition;
		GetComponent<Renderer>().enabled = false;
	}

	/// <summary>
	/// reset must run before the first call, because only reset calls init to fill the cached
	/// fields.
	/// </summary>
	public void playAnimation()
	{
		_cachedTransform.parent = GameManager.Runner;
		// Only x is zeroed, which centres the diamond on the new parent and keeps its height and
		// depth.
		_cachedTransform.localPosition = new Vector3(0f, _cachedTransform.localPosition.y, _cachedTransform.localPosition.z);
		GetComponent<Renderer>().enabled = true;
		Sequence sequence = new Sequence(new SequenceParms());
		// Rises by m_offsetY (144 by default) and scales from 0.5 to 1 over 0.6 s.
		sequence.Append(HOTween.To(_cachedTransform, 0.6f, new TweenParms().Prop("localPosition", new Vector3(_cachedTransform.localPosition.x, _cachedTransform.localPosition.y + m_offsetY, _cachedTransform.localPosition.z)).Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutQuart)));
		sequence.Play();
		// Alpha rises to 1 in 0.2 s and falls back to 0 in 0.4 s, matching the 0.6 s rise. Only
		// this sequence fires the reparenting callback.
		Sequence sequence2 = new Sequence(new SequenceParms().OnComplete(onAnimationComplete));
		sequence2.Append(HOTween.To(_diamondSprite, 0.2f, new TweenParms().Prop("color", new Color(_diamondSprite.color.r, _diamondSprite.color.g, _diamondSprite.color.b, 1f)).Ease(EaseType.EaseOutQuart)));
		sequence2.Append(HOTween.To(_diamondSprite, 0.4f, new TweenParms().Prop("color", new Color(_diamondSprite.color.r, _diamondSprite.color.g, _diamondSprite.color.b, 0f)).Ease(EaseType.EaseInQuart)));
		sequence2.Play();
	}

	private void onAnimationComplete()
	{
		_cachedTransform.parent = _cachedRunnerTransform;
	}
}
