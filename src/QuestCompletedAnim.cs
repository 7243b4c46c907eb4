/*
 * Animates a quest-completed panel. A cartouche pops in, holds and flattens away, while a coin
 * badge showing the reward pops in. startAnimation plays the open and coin sounds and calls
 * iOnComplete when its sequence ends. The coins stay shown until finishAnimation shrinks them with
 * a separate tween.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class QuestCompletedAnim : MonoBehaviour
{
	private static float ANIM_DURATION = 0.4f;

	[SerializeField]
	private Transform m_questCartouche;

	[SerializeField]
	private Transform m_questCoins;

	[SerializeField]
	private UILabel m_labelCoinValue;

	public void reset()
	{
		// Both elements start collapsed to 0.001, so they are effectively invisible before the
		// pop-in.
		m_questCartouche.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		m_questCoins.localScale = new Vector3(0.001f, 0.001f, 0.001f);
	}

	public void startAnimation(int iCoinValue, TweenDelegate.TweenCallback iOnComplete)
	{
		reset();
		m_labelCoinValue.text = iCoinValue.ToString();
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiQuestOpen, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
		Holoville.HOTween.Sequence sequence = new Holoville.HOTween.Sequence(new SequenceParms().OnComplete(iOnComplete));
		sequence.Append(Holoville.HOTween.HOTween.To(m_questCartouche, ANIM_DURATION, new TweenParms().Prop("localScale", new Vector3(1.1f, 1.1f, 1f)).Ease(Holoville.HOTween.EaseType.EaseOutQuart)));
		sequence.Append(Holoville.HOTween.HOTween.To(m_questCartouche, ANIM_DURATION, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(Holoville.HOTween.EaseType.EaseOutQuart)));
		// The cartouche grows over 0–0.4 s and settles by 0.8 s, then holds until 1.8 s. The coin
		// sound fires at 1.8 s, and the cartouche flattens from 1.8 to 2.2 s.
		sequence.AppendInterval(1f);
		sequence.AppendCallback(onPlayCoinSound);
		sequence.Append(Holoville.HOTween.HOTween.To(m_questCartouche, ANIM_DURATION, new TweenParms().Prop("localScale", new Vector3(1f, 0.001f, 1f)).Ease(Holoville.HOTween.EaseType.EaseOutQuart)));
		// These steps are inserted at absolute times: 0.7 + 3 × 0.4 = 1.9 s for the coin pop and
		// 0.7 + 4 × 0.4 = 2.3 s for the settle. The coins appear while the cartouche flattens, and
		// the sequence ends at 2.7 s.
		sequence.Insert(0.7f + 3f * ANIM_DURATION, Holoville.HOTween.HOTween.To(m_questCoins, ANIM_DURATION, new TweenParms().Prop("localScale", new Vector3(1.1f, 1.1f, 1f)).Ease(Holoville.HOTween.EaseType.EaseOutQuart)));
		sequence.Insert(0.7f + 4f * ANIM_DURATION, Holoville.HOTween.HOTween.To(m_questCoins, ANIM_DURATION, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(Holoville.HOTween.EaseType.EaseOutQuart)));
		sequence.Play();
	}

	private void onPlayCoinSound()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.UiQuestCoins, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
	}

	public void finishAnimation()
	{
		Holoville.HOTween.HOTween.To(m_questCoins, ANIM_DURATION, new TweenParms().Prop("localScale", new Vector3(0.001f, 0.001f, 0.001f)).Ease(Holoville.HOTween.EaseType.EaseOutQuart)).Play();
	}
}
