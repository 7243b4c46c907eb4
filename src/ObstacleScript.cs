using UnityEngine;
using brasatia.statistics.core;
using brasatia.statistics.mission.missions.description;

/// <summary>
/// A pooled hazard: touching it during play kills the runner. A decor piece (isDecor) does not kill; it
/// is counted as a DECOR_COLLISION with its decorType (touch-object quests).
/// </summary>
public class ObstacleScript : PoolObjectScript
{
	public EnemyObject enemyType;

	public bool isDecor;

	public DecorCollidableObject decorType;

	void OnRunnerTriggerEnter()
	{
		if (RunnerStateManager.CurrentState != RunnerStates.Play)
		{
			return;
		}
		if (isDecor)
		{
			SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.DECOR_COLLISION, decorType, 1);
			return;
		}
		SingletonMonoBehaviour<RunnerSingleton>.Instance.kill(enemyType);
	}
}
