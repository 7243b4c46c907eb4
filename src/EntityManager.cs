/*
 * Serves entity groups of one kind by choosing one of its EntityGap components by covered distance
 * and passing the spawn to that gap. Awake collects the gaps and sorts them by gapDistance.
 * resetEntityManager clears the last group used, resets each gap's dead interval and picks the
 * EntityFilter passed to every spawn. All gaps of this manager share the last group used, so the
 * no-repeat rule holds across gap boundaries.
 */
using System.Collections.Generic;
using System.Linq;
using brasatia.statistics.mission.common;
using UnityEngine;

public class EntityManager : MonoBehaviour
{
    public enum EntityFilterType
    {
        NONE = 0,
        COIN_RESTRICTION = 1
    }

    private EntityGap[] m_EntityGapArray;

    private EntityGroupParameters m_LastEntityUsed = null;

    public EntityManager.EntityFilterType entityFilterType;
    private EntityFilter m_EntityFilter;


    protected virtual void Awake()
    {
        initializeEntityGapList();
    }

    private void initializeEntityGapList()
    {
        List<EntityGap> lEntityGapList = GetComponents<EntityGap>().ToList<EntityGap>();
        lEntityGapList.Sort();
        m_EntityGapArray = lEntityGapList.ToArray();
    }

    /// <summary>
    /// m_EntityFilter is assigned only in resetEntityManager, which must run before the first
    /// spawn.
    /// </summary>
    public EntityGroupParameters getInstantiatedEntity(float iNextInstancePosition)
    {
        EntityGap lEntityGap = getEntityGapBasedOnDistance();
        return lEntityGap.getInstantiatedEntity(ref m_LastEntityUsed, iNextInstancePosition, m_EntityFilter);
    }

    public bool canUseEntityType()
    {
        EntityGap lEntityGap = getEntityGapBasedOnDistance();
        return lEntityGap.hasDeadIntervalBeenTraveled();
    }

    private EntityGap getEntityGapBasedOnDistance()
    {
        // Example: a covered distance of 500 and an InstantiationDistanceFromRunner of 1000 give
        // 518, which selects the first gap whose gapDistance is at least 518.
        float lEstimatedDistanceToBeTraveledUntilGroupEndsToBeInstantiated = CoveredDistanceComputer.Distance + (EntityIntervalSystem.InstantiationDistanceFromRunner * 0.018f);
        
        for (int i = 0; i < m_EntityGapArray.Length; ++i) 
        {
            if (lEstimatedDistanceToBeTraveledUntilGroupEndsToBeInstantiated <= m_EntityGapArray[i].gapDistance)
            {
                return m_EntityGapArray[i];
            }
        }

        // Beyond every gap the last one is used, so at least one EntityGap component is required.
        return m_EntityGapArray[m_EntityGapArray.Length - 1];
    }

    public void resetEntityManager()
    {
        m_LastEntityUsed = null;
        for (int i = 0; i < m_EntityGapArray.Length; ++i)
        {
            m_EntityGapArray[i].resetEntityGap();
        }

        // The coin filter applies only to managers marked COIN_RESTRICTION while an AVOID_COINS
        // mission is active.
        if(entityFilterType == EntityFilterType.COIN_RESTRICTION && SingletonMonoBehaviour<MissionManager>.Instance.hasMissionOfType(MissionType.AVOID_COINS))
        {
            m_EntityFilter = new CoinRestrictionEntityFilter();
        }
        else
        {
            m_EntityFilter = new DefaultEntityFilter();
        }
    }
}
