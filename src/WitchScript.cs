using UnityEngine;

/// <summary>
/// The flying witch obstacle's settings, carried by the spawn data (EntityGroupParameters writes them,
/// SpawnDataReader reads them back in the same order).
/// </summary>
public class WitchScript : MonoBehaviour
{
    public float m_Up;
    public float m_Left;
    public float m_WarningDuration;
    public float m_DownDuration;
    public float m_RelativeUpPosition;
    public float m_DistanceForBroom;
    public float m_maxMoveSpeed;
}
