/*
 * Start-of-run panel for head-start and XP-potion consumables. showStartConsumable does nothing
 * unless the runner allows start consumables; otherwise it slides in, configures both buttons from
 * the owned items and schedules its own hiding after 5 seconds. Pressing a button consumes one
 * item, hides the panel and starts the effect on the active runner; the XP potion also raises
 * onXpPotionUsed first.
 */
using System;
using UnityEngine;
using brasatia.ui.game;

[AddComponentMenu("BrasaTia/UI/Consumable Panel - Start")]
public class MGameStartConsumablePanel : MonoBehaviour
{
	[SerializeField]
	private TweenPosition m_tweenPositionConsumable;

	[SerializeField]
	private ConsumableButton m_buttonHeadStart;

	[SerializeField]
	private ConsumableButton m_buttonPotionXP;

	[SerializeField]
	private ButtonAnchoringHelper m_buttonAnchoringHelper;

	private Action _onXpPotionUsed;

	public event Action onXpPotionUsed
	{
		add
		{
			_onXpPotionUsed += value;
		}
		remove
		{
			_onXpPotionUsed -= value;
		}
	}

	public void showStartConsumable()
	{
		RunnerSingleton instance = SingletonMonoBehaviour<RunnerSingleton>.Instance;
		if (instance.canUseStartConsummable())
		{
			m_tweenPositionConsumable.Play(true);
			m_buttonHeadStart.setup(new OwnedConsumableInfoProvider(instance.HeadStartItem).getButtonDisplayInfo());
			m_buttonPotionXP.setup(new OwnedConsumableInfoProvider(instance.PotionXpItem).getButtonDisplayInfo());
			// Item counts serve as visibility: a button whose item count is 0 is treated as hidden
			// when anchoring.
			m_buttonAnchoringHelper.setup(m_buttonHeadStart.transform, m_buttonPotionXP.transform, instance.HeadStartItem.Count > 0, instance.PotionXpItem.Count > 0);
			Delayer.create(base.gameObject, disableStartBonusButtons, 5f);
		}
	}

	internal void disableStartBonusButtons()
	{
		// Reached from the timer, from either press and from MGame.showInterface; disabling the
		// colliders stops a second press while the panel slides out.
		m_buttonHeadStart.buttonCollider.enabled = false;
		m_buttonPotionXP.buttonCollider.enabled = false;
		m_tweenPositionConsumable.Play(forward: false);
	}

	private void onHeadStartButtonPressed()
	{
		SingletonMonoBehaviour<RunnerSingleton>.Instance.HeadStartItem.Consume();
		disableStartBonusButtons();
		SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.startHeadstart();
	}

	private void onPotionXPButtonPressed()
	{
		SingletonMonoBehaviour<RunnerSingleton>.Instance.PotionXpItem.Consume();
		disableStartBonusButtons();
		_onXpPotionUsed();
		SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.startPotionXP();
	}
}
