using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// The resurrection's halo: shrunk to nothing at reset, then it grows to full size.
/// </summary>
public class HaloExpendableAnim : MonoBehaviour
{
	[SerializeField]
	private float m_duration = 0.5f;

	public void reset()
	{
		transform.localScale = Vector3.zero;
	}

	public void startAnimation()
	{
		HOTween.To(transform, m_duration, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuart));
	}
}
