/*
 * Picks and spawns one entity group for a distance band of an EntityManager, and tracks how far
 * the runner has gone since its last spawn. A roll against appearanceProbabilityArray chooses one
 * EntityGroupParametersArray. Up to three random picks inside that array are then tried against
 * the no-repeat rule and the EntityFilter. A successful pick is placed at the requested x and
 * spawns over several frames through instantiateGroup, with this component running the coroutine.
 * The distance recorded at that moment drives hasDeadIntervalBeenTraveled, which EntityManagerGap
 * uses to zero this manager's weight.
 */
using UnityEngine;

public class EntityGap : MonoBehaviour, System.IComparable
{
    /// <summary>
    /// All retries draw from the same array chosen by a single probability roll; after three
    /// failures the gap returns null.
    /// </summary>
    const int MAXIMUM_ATTEMPTS_TO_INSTANCIATE_ENTITY_GROUPS_OF_THE_SAME_GAP = 3;

    /// <summary>
    /// Passed to instantiateGroup as the number of objects spawned per frame.
    /// </summary>
    const int MAXIMUM_INSTANCIATIONS_PER_FRAME = 3;

    [System.Serializable]
    public class EntityGroupParametersArray
    {
        public EntityGroupParameters[] entityGroupParametersArray;

        /// <summary>
        /// Draws one entry and returns null rather than redrawing when the entry equals the last
        /// group used and is not repeatable, or when the filter rejects it. ioLastEntityUsed is
        /// only read here.
        /// </summary>
        public EntityGroupParameters getRandomEntity(ref EntityGroupParameters ioLastEntityUsed, EntityFilter filter)
        {
            int randomIndex = Rng.Range(0, entityGroupParametersArray.Length);
            EntityGroupParameters lEntityGroup = entityGroupParametersArray[randomIndex];

            if ((lEntityGroup.Equals(ioLastEntityUsed) && lEntityGroup.isRepeatable == false))
            {
                return null;
            }

            if(!filter.accept(lEntityGroup))
            {
                return null;
            }

            return lEntityGroup;
        }
    }

    public float fromDistance;
    public float gapDistance;

    //in meters
    public float deadInterval;

    //Serialised variables
    public float[] appearanceProbabilityArray;
    public EntityGroupParametersArray[] entityGroupArray;

    private float m_NextInstantiationDistance;

    private void Awake()
    {
    }

    public EntityGroupParameters getInstantiatedEntity(ref EntityGroupParameters ioLastEntityUsed, float iNextInstancePosition, EntityFilter filter)
    {
        EntityGroupParameters lEntityGroup = getEntityGroupToInstanciate(ref ioLastEntityUsed, filter);
        if (lEntityGroup == null)
        {
            return null;
        }
        // x is the requested spawn position, y adds BlocLayout.BlocY to the group prefab's own
        // height, and z is fixed at -10.
        lEntityGroup.instantiateGroup(new Vector3(iNextInstancePosition, lEntityGroup.CachedTransform.position.y + BlocLayout.BlocY, -10f), this, MAXIMUM_INSTANCIATIONS_PER_FRAME);
        ioLastEntityUsed = lEntityGroup;

        // Records the covered distance of this spawn so the dead interval is counted from here.
        m_NextInstantiationDistance = CoveredDistanceComputer.Distance;

        return lEntityGroup;
    }

    protected virtual EntityGroupParameters getEntityGroupToInstanciate(ref EntityGroupParameters ioLastEntityUsed, EntityFilter filter)
    {
        EntityGroupParametersArray randomEntityGroupParameterArray = getRandomGroupParametersArray();

        if (randomEntityGroupParameterArray == null)
        {
            return null;
        }

        int instantiationAttempt = 0;

        EntityGroupParameters lEntity;
        for (instantiationAttempt = 0; instantiationAttempt < MAXIMUM_ATTEMPTS_TO_INSTANCIATE_ENTITY_GROUPS_OF_THE_SAME_GAP; instantiationAttempt++)
        {
            lEntity = randomEntityGroupParameterArray.getRandomEntity(ref ioLastEntityUsed, filter);
            if (lEntity != null)
            {
                return lEntity;
            }
        }
        return null;
    }

    public bool hasDeadIntervalBeenTraveled()
    {
        float lDeadInterval = getDeadInterval();
        // A zero dead interval lets this gap be used again right away.
        if (lDeadInterval == 0)
        {
            return true;
        }

        return CoveredDistanceComputer.Distance - m_NextInstantiationDistance >= lDeadInterval;
    }

    protected virtual float getDeadInterval()
    {
        return deadInterval;
    }

    public void resetEntityGap()
    {
        // Back-dating by deadInterval makes the travelled difference equal deadInterval right
        // after a reset, so the next dead-interval check passes at once.
        m_NextInstantiationDistance = CoveredDistanceComputer.Distance - deadInterval;
    }

    private EntityGroupParametersArray getRandomGroupParametersArray()
    {
        // Entries of appearanceProbabilityArray act as rising thresholds: with [30, 100], a roll
        // of 20 picks entityGroupArray[0] and a roll of 50 picks entityGroupArray[1].
        int lRandomValue = Rng.Range(0, 100);

        EntityGroupParametersArray lEntityGroupParametersArray = null;

        for (int i = 0; i < appearanceProbabilityArray.Length; i++)
        {
            if (lRandomValue <= appearanceProbabilityArray[i])
            {
                lEntityGroupParametersArray = entityGroupArray[i];
                break;
            }
        }

        // A roll above every threshold, or an empty chosen array, yields null, and the caller then
        // spawns nothing.
        if (lEntityGroupParametersArray == null || lEntityGroupParametersArray.entityGroupParametersArray.Length == 0)
        {
            return null;
        }
        return lEntityGroupParametersArray;
    }

    /// <summary>
    /// Orders gaps by gapDistance so that List.Sort in EntityManager puts them in ascending
    /// distance. A non-EntityGap argument throws on the cast.
    /// </summary>
    public int CompareTo(object obj)
    {
        EntityGap lOtherEntity = (EntityGap)obj;
        return gapDistance.CompareTo(lOtherEntity.gapDistance);
    }
}
