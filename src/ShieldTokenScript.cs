using UnityEngine;
using brasatia.statistics.core;

/// <summary>
/// A pooled shield token: touched during play it is counted (SHIELD_COLLECTED, spent later on the prize
/// wheel), shows the shield pop-up and goes back to its pool.
/// </summary>
public class ShieldTokenScript : PoolObjectScript
{
	private static PizzaShieldBonusAnim s_bonusAnim;

	void OnRunnerTriggerEnter()
	{
		if (RunnerStateManager.CurrentState != RunnerStates.Play)
		{
			return;
		}
		SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.SHIELD_COLLECTED, 1);
		// The pop-up (a child of the runner) is set up once; it reads the count the event just raised.
		if (s_bonusAnim == null)
		{
			s_bonusAnim = (PizzaShieldBonusAnim)FindObjectOfType(typeof(PizzaShieldBonusAnim));
			s_bonusAnim.init(delegate {});
		}
		s_bonusAnim.reset();
		s_bonusAnim.playAnimation();
		SingletonMonoBehaviour<PoolManager>.Instance.desactivate(PoolType, this);
	}
}
