/*
 * Plays a start-of-game countdown on one sprite as Unity's coroutine Start. After a one-second
 * pause it shows the "3", "2" and "1" frames in turn. Each frame shrinks from 1.2 to 0.9 and then
 * returns to 1 while its alpha fades in and then out. The countdown ends with a "go" frame that
 * grows to double size as it fades. After each digit the coroutine waits as long as that digit's
 * two tweens, so the next frame swaps in only once the previous fade has ended.
 */
using Holoville.HOTween;
using UnityEngine;

public class GameStartAnim : MonoBehaviour
{
	[SerializeField]
	private UISprite m_spriteGameCountdown;

	private System.Collections.IEnumerator Start()
	{
		// Each tween step lasts 0.45 s, so one digit takes 0.9 s. "Go" appears after 1 + 3 × 0.9 =
		// 3.7 s.
		var _animDuration = 0.45f;
		// Hidden before the pause so the sprite stays invisible during the one-second lead-in.
		m_spriteGameCountdown.alpha = 0.0f;
		yield return new WaitForSeconds(1.0f);
		m_spriteGameCountdown.spriteName = "game_start_3";
		m_spriteGameCountdown.MakePixelPerfect();
		this.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		// The scale and alpha sequences play at the same time. Each has two 0.45 s steps, so they
		// finish together.
		var _sequenceScale = new Sequence(new SequenceParms());
		_sequenceScale.Append(HOTween.To(this.transform, _animDuration, new TweenParms().Prop("localScale", new Vector3(0.9f, 0.9f, 0.9f)).Ease(EaseType.EaseOutQuad)));
		_sequenceScale.Append(HOTween.To(this.transform, _animDuration, new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)).Ease(EaseType.EaseOutQuad)));
		_sequenceScale.Play();
		var _sequenceAlpha = new Sequence(new SequenceParms());
		_sequenceAlpha.Append(HOTween.To(m_spriteGameCountdown, _animDuration, new TweenParms().Prop("alpha", 1.0f).Ease(EaseType.EaseOutQuad)));
		_sequenceAlpha.Append(HOTween.To(m_spriteGameCountdown, _animDuration, new TweenParms().Prop("alpha", 0.0f).Ease(EaseType.EaseOutQuad)));
		_sequenceAlpha.Play();
		// Waiting for both steps keeps the next sprite swap from cutting into this fade.
		yield return new WaitForSeconds(_animDuration * 2.0f);

		m_spriteGameCountdown.spriteName = "game_start_2";
		m_spriteGameCountdown.MakePixelPerfect();
		this.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		_sequenceScale = new Sequence(new SequenceParms());
		_sequenceScale.Append(HOTween.To(this.transform, _animDuration, new TweenParms().Prop("localScale", new Vector3(0.9f, 0.9f, 0.9f)).Ease(EaseType.EaseOutQuad)));
		_sequenceScale.Append(HOTween.To(this.transform, _animDuration, new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)).Ease(EaseType.EaseOutQuad)));
		_sequenceScale.Play();
		_sequenceAlpha = new Sequence(new SequenceParms());
		_sequenceAlpha.Append(HOTween.To(m_spriteGameCountdown, _animDuration, new TweenParms().Prop("alpha", 1.0f).Ease(EaseType.EaseOutQuad)));
		_sequenceAlpha.Append(HOTween.To(m_spriteGameCountdown, _animDuration, new TweenParms().Prop("alpha", 0.0f).Ease(EaseType.EaseOutQuad)));
		_sequenceAlpha.Play();
		yield return new WaitForSeconds(_animDuration * 2.0f);

		m_spriteGameCountdown.spriteName = "game_start_1";
		m_spriteGameCountdown.MakePixelPerfect();
		this.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		_sequenceScale = new Sequence(new SequenceParms());
		_sequenceScale.Append(HOTween.To(this.transform, _animDuration, new TweenParms().Prop("localScale", new Vector3(0.9f, 0.9f, 0.9f)).Ease(EaseType.EaseOutQuad)));
		_sequenceScale.Append(HOTween.To(this.transform, _animDuration, new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)).Ease(EaseType.EaseOutQuad)));
		_sequenceScale.Play();
		_sequenceAlpha = new Sequence(new SequenceParms());
		_sequenceAlpha.Append(HOTween.To(m_spriteGameCountdown, _animDuration, new TweenParms().Prop("alpha", 1.0f).Ease(EaseType.EaseOutQuad)));
		_sequenceAlpha.Append(HOTween.To(m_spriteGameCountdown, _animDuration, new TweenParms().Prop("alpha", 0.0f).Ease(EaseType.EaseOutQuad)));
		_sequenceAlpha.Play();
		yield return new WaitForSeconds(_animDuration * 2.0f);

		// "Go" starts at 0.9 and reaches 1 in 0.45 s. It then grows to 2 over 0.9 s while fading
		// out over the same 0.9 s, ending invisible at double size.
		m_spriteGameCountdown.spriteName = "game_start_go";
		m_spriteGameCountdown.MakePixelPerfect();
		this.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
		_sequenceScale = new Sequence(new SequenceParms());
		_sequenceScale.Append(HOTween.To(this.transform, _animDuration, new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)).Ease(EaseType.EaseOutQuad)));
		_sequenceScale.Append(HOTween.To(this.transform, _animDuration * 2.0f, new TweenParms().Prop("localScale", new Vector3(2.0f, 2.0f, 2.0f)).Ease(EaseType.EaseOutQuad)));
		_sequenceScale.Play();
		_sequenceAlpha = new Sequence(new SequenceParms());
		_sequenceAlpha.Append(HOTween.To(m_spriteGameCountdown, _animDuration, new TweenParms().Prop("alpha", 1.0f).Ease(EaseType.EaseOutQuad)));
		_sequenceAlpha.Append(HOTween.To(m_spriteGameCountdown, _animDuration * 2.0f, new TweenParms().Prop("alpha", 0.0f).Ease(EaseType.EaseOutQuad)));
		// No wait follows: the coroutine ends here and these last sequences run to completion on
		// their own.
		_sequenceAlpha.Play();
	}
}
