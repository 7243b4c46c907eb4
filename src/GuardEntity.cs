using UnityEngine;
using brasatia.statistics.core;
using brasatia.statistics.mission.missions.description;

/// <summary>
/// A guard (in the castle intro and in entity groups). The knight's dash kills it: KILL_ENEMY, and in a
/// standard run its coins (COIN from GUARD_REWARD) with the bonus animation. Touched otherwise, it kills
/// the runner.
/// </summary>
public class GuardEntity : MonoBehaviour
{
	/// <summary>
	/// Set at each run start: true in standard runs, false in dungeon runs.
	/// </summary>
	public static bool GiveCoinsOnDeath = true;

	public EnemyObject enemyType;

	[SerializeField]
	private int m_coinsOnDeath = 10;

	void OnRunnerTriggerEnter()
	{
		if (RunnerStateManager.CurrentState != RunnerStates.Play)
		{
			return;
		}
		// The dash aura is showing only while the knight dashes.
		if (FindObjectOfType(typeof(KnightDashEffect)) == null)
		{
			SingletonMonoBehaviour<RunnerSingleton>.Instance.kill(enemyType);
			return;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.FxGuardHit, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
		SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.KILL_ENEMY, enemyType, 1);
		if (GiveCoinsOnDeath)
		{
			SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.COIN, CoinEventSource.GUARD_REWARD, m_coinsOnDeath);
			// The bonus leaves with the runner, so it plays on while the guard is gone.
			GuardBonusAnim bonusAnim = GetComponentInChildren<GuardBonusAnim>();
			bonusAnim.reset();
			bonusAnim.playAnimation();
		}
		// A pooled guard goes back to its pool once it falls behind; the intro shows its guards again.
		ObjectHelper.SetActive(gameObject, false);
	}
}
