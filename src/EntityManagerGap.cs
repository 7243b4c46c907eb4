/*
 * Holds the per-manager appearance weights for one distance band used by EntityIntervalSystem.
 * Awake keeps the inspector values as a base copy. updateProbabilities rewrites the working array
 * each time weights are computed, zeroing managers whose dead interval has not passed.
 */
using UnityEngine;

public class EntityManagerGap : MonoBehaviour
{
    //in meters
    public float gapDistance;

    public float[] appearanceProbabilityArray;

    private float[] m_BasicProbabilityArray;

    private void Awake()
    {
        m_BasicProbabilityArray = new float[appearanceProbabilityArray.Length];

        for (int i = 0; i < appearanceProbabilityArray.Length; ++i)
        {
            m_BasicProbabilityArray[i] = appearanceProbabilityArray[i];
        }
    }

    public void updateProbabilities(EntityManager[] entityManagerArray)
    {
        for (int i = 0; i < entityManagerArray.Length; ++i)
        {
            // Entry i pairs with entityManagerArray[i], so this array needs at least as many
            // entries as there are managers.
            appearanceProbabilityArray[i] = entityManagerArray[i].canUseEntityType() ? m_BasicProbabilityArray[i] : 0;
        }
    }

    public float getAppearanceProbalitySum()
    {
        float lSum = 0;
        for (int i = 0; i < appearanceProbabilityArray.Length; ++i)
        {
            lSum += appearanceProbabilityArray[i];
        }
        return lSum;
    }

    public static int CompareByDistance(EntityManagerGap gap1, EntityManagerGap gap2)
    {
        return gap1.gapDistance.CompareTo(gap2.gapDistance);
    }
}
