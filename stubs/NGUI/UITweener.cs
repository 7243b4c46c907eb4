// Stand-in for NGUI 2.x tweens as the game's customised NGUI has them (not NGUI's code): play forward or back over real (unscaled) time, then call back and disable.
using AnimationOrTween;
using Holoville.HOTween.Core.Easing;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public float duration = 1f;
	public float delay;
	public GameObject eventReceiver; // null: nobody is told
	public string callWhenFinished = "";
	public OnFinished onFinished;

	private float mFactor, mSign = 1f, mWait, mLast;
	private bool mStarted;

	public Direction direction { get { return mSign < 0f ? Direction.Reverse : Direction.Forward; } }

	// Plays toward the end (forward) or back toward the start, from where it stands.
	public void Play(bool forward)
	{
		mSign = forward ? 1f : -1f;
		enabled = true;
	}

	// Plays back if it has left its start, else forward (a button's tween toggles so).
	public void Toggle()
	{
		Play(mFactor <= 0f);
	}

	// Back to the start of the current direction; the delay applies again.
	public void Reset()
	{
		mStarted = false;
		mFactor = mSign < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	// Applies the tween at factor (0 start, 1 end) through the easing method.
	public void Sample(float factor, bool isFinished)
	{
		string curve = method == Method.EaseIn ? "easeInSine" : method == Method.EaseOut ? "easeOutSine" : method == Method.EaseInOut ? "easeInOutSine"
			: method == Method.BounceIn ? "easeInBounce" : method == Method.BounceOut ? "easeOutBounce" : "linear";
		OnUpdate(EaseCurve.Get(curve)(Mathf.Clamp01(factor)), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	protected void OnEnable() { mLast = Time.realtimeSinceStartup; }

	protected void Update()
	{
		float now = Time.realtimeSinceStartup, dt = now - mLast;
		mLast = now;
		if (!mStarted) { mStarted = true; mWait = delay; }
		if (mWait > 0f)
		{
			mWait -= dt;
			if (mWait > 0f) return;
			dt = -mWait;
		}
		mFactor += mSign * (duration > 0f ? dt / duration : 1f);
		bool atEnd = mSign > 0f ? mFactor >= 1f : mFactor <= 0f;
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, atEnd);
		if (!atEnd) return;
		if (onFinished != null) onFinished(this);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		// A callback may have started it again (Reset or Play the other way).
		if (mSign > 0f ? mFactor >= 1f : mFactor <= 0f) enabled = false;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public Transform cachedTransform { get { return transform; } }
	public Vector3 position { get { return cachedTransform.localPosition; } set { cachedTransform.localPosition = value; } }
	protected override void OnUpdate(float factor, bool isFinished) { position = from + (to - from) * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	public Vector3 scale { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate(float factor, bool isFinished) { scale = from + (to - from) * factor; }
}

// Fades the widget (or else the panel) on its object.
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void OnUpdate(float factor, bool isFinished)
	{
		float a = from + (to - from) * factor;
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = a;
		else { UIPanel p = GetComponent<UIPanel>(); if (p != null) p.alpha = a; }
	}
}
