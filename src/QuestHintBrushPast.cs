using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// The pooled hint shown where the runner brushed past an enemy a quest asks for: it pops up from half
/// size; the pool takes it back once it falls behind.
/// </summary>
public class QuestHintBrushPast : MonoBehaviour
{
	public void playBrushPastAnimation()
	{
		transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		HOTween.To(transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuart));
	}
}
