/*
 * Reports near-miss enter and exit statistics for one enemy type. During Play, if the mission
 * manager lists this enemy type as one to brush past, it shows a hint with a sound. This happens
 * at most once per enable, at the centre of the enemy's shape.
 */
using System.Collections.Generic;
using brasatia.statistics.core;
using brasatia.statistics.mission.missions.description;
using UnityEngine;

[AddComponentMenu("BrasaTia/Enemies/Near miss enemy")]
public class NearMissCollisionDetector : MonoBehaviour {
    public EnemyObject enemyType;
    /// <summary>
    /// Reset in OnEnable, so a pooled enemy can show the hint again after reuse.
    /// </summary>
    private bool hasBrushedPast;

    public void OnEnable() {
        this.hasBrushedPast = false;
    }

    public void OnRunnerTriggerEnter() {
        // Dispatched before the state check, so enter events count outside Play as well.
        SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.NEAR_MISS_ENTER, this.enemyType, 1);
        if (RunnerStateManager.CurrentState != RunnerStates.Play) {
            return;
        }
        if (isQuestInEnumerator(SingletonMonoBehaviour<MissionManager>.Instance.getEnemyObjectToBrushPast()) && !this.hasBrushedPast) {
            this.hasBrushedPast = true;
            // The shape centre is local, so the transform's x and y are added; the hint sits 2
            // units nearer in z.
            Vector2 v = base.GetComponent<RectangleShape>().center;
            v.x += base.transform.position.x;
            v.y += base.transform.position.y;
            Transform transform = SingletonMonoBehaviour<PoolManager>.Instance.createInstance("QuestHintBrushPast", true, new Vector3(v.x, v.y, base.transform.position.z - 2f));
            SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundEventNames.FxMissionCountClose, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
            transform.GetComponent<QuestHintBrushPast>().playBrushPastAnimation();
        }
    }

    private bool isQuestInEnumerator(IEnumerable<EnemyObject> iEnemyTypeEnumerator) {
        // Compares with Equals; an empty sequence yields false.
        foreach (EnemyObject current in iEnemyTypeEnumerator) {
            if (current.Equals(this.enemyType)) {
                return true;
            }
        }
        return false;
    }

    public void OnRunnerTriggerExit() {
        SingletonMonoBehaviour<StatisticsEventHookBehaviour>.Instance.dispatchEvent(StatisticsEventType.NEAR_MISS_EXIT, this.enemyType, 1);
    }
}
