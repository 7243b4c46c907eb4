using UnityEngine;
using brasatia.statistics.core;

/// <summary>
/// A pooled coin. It starts spinning when the runner comes near (CoinRotationManager), flies to the
/// runner once inside the magnet circle (CoinAttractionManager), and when grabbed is counted (COIN)
/// and goes back to its pool.
/// </summary>
public class CoinScript : PoolObjectScript
{
	private bool m_collected;

	private bool m_attracted;

	void OnEnable()
	{
		m_collected = false;
		m_attracted = false;
		SingletonMonoBehaviour<CoinRotationManager>.Instance.addCoin(this);
	}

	public void startAnimation()
	{
		GetComponent<exSpriteAnimation>().PlayDefault();
	}

	/// <summary>
	/// A coin the magnet already pulls is grabbed by the attraction manager when it reaches the runner.
	/// </summary>
	void OnRunnerTriggerEnter()
	{
		if (!m_attracted)
		{
			grabCoin();
		}
	}

	void OnCoinMagnetTriggerEnter()
	{
		if (!m_attracted && !m_collected)
		{
			m_attracted = true;
			SingletonMonoBehaviour<CoinAttractionManager>.Instance.addCoin(this);
		}
	}

	public void grabCoin()
	{
		if (m_collected)
		{
			return;
		}
		m_collected = true;
		SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.COIN, CoinEventSource.COIN_ENTITY, 1);
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.FxCoin1, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
		SingletonMonoBehaviour<CoinRotationManager>.Instance.removeCoin(this);
		SingletonMonoBehaviour<PoolManager>.Instance.desactivate(PoolType, this);
	}
}
