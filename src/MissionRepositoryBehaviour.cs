/*
 * Holds the MissionCatalog that MissionManager reads through its missionRepository field.
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/Missions/Mission Repository")]
public class MissionRepositoryBehaviour : MonoBehaviour {
    public MissionCatalog missionRepository = new MissionCatalog();
}
