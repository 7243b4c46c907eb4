/*
 * Exposes an AchievementCatalog as a component field, which AchievementManager reads through its
 * missionRepository reference.
 */
using brasatia.model;
using brasatia.statistics.mission.missions.description;
using brasatia.statistics.mission.missions.description.predicate;
using brasatia.statistics.mission.missions.progression;
using UnityEngine;

[AddComponentMenu("BrasaTia/Missions/Achievement Repository")]
public class AchievementRepositoryBehaviour : MonoBehaviour
{
    public AchievementCatalog achievementRepository = new AchievementCatalog();
}
