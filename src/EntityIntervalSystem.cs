/*
 * Decides where, and from which EntityManager, the next entity group spawns ahead of the runner.
 * In the play-like runner states, Update keeps a planned spawn x at or beyond the right camera
 * border. It calls addNewBlock once the runner plus InstantiationDistanceFromRunner passes that x.
 * addNewBlock asks the current selector delegate for a manager: the distance-weighted default with
 * a boost timer, the fever bonus coins, a short empty pause, or two forced coin blocks. It then
 * moves the spawn x by the group width plus a level-dependent random interval.
 * InstantiationDistanceFromRunner is static and is also read by EntityManager.
 */
using brasatia.runner.states;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EntityIntervalSystem : MonoBehaviour
{
    public delegate void EntityGroupInstanciatedHandler(EntityGroupParameters obj);

    /// <summary>
    /// Set to the virtual screen width on each reset. The value is shared by every instance, and
    /// EntityManager uses it to estimate the distance band.
    /// </summary>
    public static float InstantiationDistanceFromRunner = 0;

    const int DEBUG_LINE_HALF_LENGTH = 2400;

    /// <summary>
    /// Indexed by StandardRunDecorSectionFactory.LevelIndex - 1 and clamped to the last entry of
    /// this array, so the max array needs at least as many entries.
    /// </summary>
    [SerializeField]
    private float[] m_minIntervalArray = null;

    [SerializeField]
    private float[] m_maxIntervalArray = null;

    public EntityManager[] entityManagerArray = null;

    [SerializeField]
    private EntityManager _bonusCoinsManager = null;

    [SerializeField]
    private EntityManager _normalCoinsManager = null;

    [SerializeField]
    private EntityManager _boostManager = null;

    /// <summary>
    /// Distance bands sorted by ascending gapDistance. At least one is required, because the lookup
    /// falls back to the last entry.
    /// </summary>
    private List<EntityManagerGap> m_EntityGapList;

    //adding to previous gap to get a probability in %
    private float[] m_CumulatedProbabilityArray;

    private bool m_IsEnabled = true;

    /// <summary>
    /// World x at which the next group is placed. A value of 0 means unset and makes Update
    /// recompute it from the runner position.
    /// </summary>
    private float m_NextInstantiateEntityPosition;

    /// <summary>
    /// Width of the last interval-affecting group. It is used only to offset the green debug line,
    /// and 0 hides that line.
    /// </summary>
    private float m_NextInstantiateEntityBehindPosition;

    private Func<EntityManager> m_EntityManagerSelector;

    private float m_EndOfLastGroupX;

    private EntityGroupParameters m_CurrentGroup;

    /// <summary>
    /// End time of the empty pause after fever mode, in Time.time seconds; -1 means the pause has
    /// not started.
    /// </summary>
    private float m_NoEntitiesTimer;

    [SerializeField]
    private float _minBoostDelay;

    [SerializeField]
    private float _maxBoostDelay;

    /// <summary>
    /// Seconds left until the boost manager is chosen. It counts down in Update only while the
    /// floor can generate obstacles.
    /// </summary>
    private float _boostDelay;

    /// <summary>
    /// Starts with an empty delegate so addNewBlock can invoke it with no subscribers. Because the
    /// field is static, subscribers hear about groups from every instance.
    /// </summary>
    private static EntityGroupInstanciatedHandler _onEntityGroupInstanciated = delegate { };

    public static event EntityGroupInstanciatedHandler onEntityGroupInstanciated
    {
        add
        {
            _onEntityGroupInstanciated += value;
        }
        remove
        {
            _onEntityGroupInstanciated -= value;
        }
    }

    private void Start()
    {
        init();
        // init must run first, because the reset reads m_EntityGapList and fills
        // m_CumulatedProbabilityArray.
        resetEntityIntervalSystem();
    }

    private void init()
    {
        initializeEntityManagerGapList();
        m_CumulatedProbabilityArray = new float[entityManagerArray.Length];
    }

    private void initializeEntityManagerGapList()
    {
        m_EntityGapList = GetComponents<EntityManagerGap>().ToList<EntityManagerGap>();
        m_EntityGapList.Sort(EntityManagerGap.CompareByDistance);
    }

    private void OnEnable()
    {
        FloorManager.OnGateEndPassed += onGateEndPassed;
    }

    private void OnDisable()
    {
        FloorManager.OnGateEndPassed -= onGateEndPassed;
    }

    private void onGateEndPassed()
    {
        // Zeroing makes the next Update place the spawn point at the runner plus
        // InstantiationDistanceFromRunner again.
        m_NextInstantiateEntityPosition = 0;
    }

    public void resetEntityIntervalSystem()
    {
        // Also rolls a fresh boost delay through setEntityManagerSelector.
        setEntityManagerSelector(defaultEntityManagerSelector);

        computeCumulatedProbabilityArray();
        m_NextInstantiateEntityPosition = 0;

        for (int i = 0; i < entityManagerArray.Length; ++i)
        {
            entityManagerArray[i].resetEntityManager();
        }
        _bonusCoinsManager.resetEntityManager();
        _boostManager.resetEntityManager();

        // Deactivates every pooled object, so groups from the previous run disappear.
        SingletonMonoBehaviour<PoolManager>.Instance.desactivateEveryPoolObjects();

        InstantiationDistanceFromRunner = UIManager.VirtualScreenSize.x;
    }

    private EntityManagerGap getEntityManagerGapBasedOnDistance()
    {
        for (int i = 0; i < m_EntityGapList.Count; ++i)
        {
            // Picks the first band whose gapDistance is strictly above the covered distance; past
            // all bands the last one stays in use.
            if (CoveredDistanceComputer.Distance < m_EntityGapList[i].gapDistance)
            {
                return m_EntityGapList[i];
            }
        }

        return m_EntityGapList[m_EntityGapList.Count - 1];
    }

    private void Update()
    {
        //radius lines
        if(m_IsEnabled)
        {
            // Blue marks the spawn trigger line ahead of the runner, green marks the same line
            // shifted by the last group width, and red marks the planned spawn x.
            Debug.DrawLine(new Vector3(GameManager.Runner.position.x + InstantiationDistanceFromRunner, -DEBUG_LINE_HALF_LENGTH, 0), new Vector3(GameManager.Runner.position.x + InstantiationDistanceFromRunner, DEBUG_LINE_HALF_LENGTH, 0), Color.blue);

            if(m_NextInstantiateEntityBehindPosition != 0)
            {
                Debug.DrawLine(new Vector3(GameManager.Runner.position.x + InstantiationDistanceFromRunner + m_NextInstantiateEntityBehindPosition, -DEBUG_LINE_HALF_LENGTH, 0), new Vector3(GameManager.Runner.position.x + InstantiationDistanceFromRunner + m_NextInstantiateEntityBehindPosition, DEBUG_LINE_HALF_LENGTH, 0), Color.green);
            }

            Debug.DrawLine(new Vector3(m_NextInstantiateEntityPosition, -DEBUG_LINE_HALF_LENGTH, 0), new Vector3(m_NextInstantiateEntityPosition, DEBUG_LINE_HALF_LENGTH, 0), Color.red);
        }

        // Outside the play, canon blast, resurrection and fast-forward states nothing is spawned,
        // and the spawn point is left as it was.
        if (RunnerStateManager.CurrentState != RunnerStates.Play &&
            RunnerStateManager.CurrentState != RunnerStates.CanonBlast &&
            RunnerStateManager.CurrentState != RunnerStates.Resurrection &&
            RunnerStateManager.CurrentState.type != RunnerStateType.STATE_FAST_FORWARD)
        {
            return;
        }

        // When the runner has already passed the planned x, the plan restarts one
        // InstantiationDistanceFromRunner ahead of the runner.
        if (m_NextInstantiateEntityPosition <= 0 || GameManager.Runner.position.x > m_NextInstantiateEntityPosition)
        {
            m_NextInstantiateEntityPosition = GameManager.Runner.position.x + InstantiationDistanceFromRunner;
        }

        if(BlocLayout.activeFloor.canGenerateObstacles() == false)
        {
            return;
        }

        _boostDelay -= Time.deltaTime;

        // Spawning waits while the planned x lies before the active floor's start.
        if (m_NextInstantiateEntityPosition != 0 && m_NextInstantiateEntityPosition < BlocLayout.activeFloor.FloorStartX)
        {
            return;
        }

        // Groups are never placed left of the camera's right border; with the camera at x 100 and
        // a virtual width of 20, the border is at 110.
        float cameraRightBorderX = GameManager.CameraFollow.CameraTransform.position.x + (UIManager.VirtualScreenSize.x / 2f);
        if (m_NextInstantiateEntityPosition < cameraRightBorderX)
        {
            m_NextInstantiateEntityPosition = cameraRightBorderX;
        }

        if (SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.isEntityManagerEnabled == true)
        {
            // A group with isAffectingInterval false leaves the planned x unchanged, so another
            // block is requested on the next Update.
            bool lIsLastInstantiatedEntityGroupFinished = GameManager.Runner.position.x + InstantiationDistanceFromRunner > m_NextInstantiateEntityPosition;

            if (lIsLastInstantiatedEntityGroupFinished == true)
            {
                addNewBlock();
            }
        }
    }

    private void addNewBlock()
    {
        EntityManager m_EntityManager = m_EntityManagerSelector();
        EntityGroupParameters lEntityGroupParameter = m_EntityManager == null ? null : m_EntityManager.getInstantiatedEntity(m_NextInstantiateEntityPosition);

        if (lEntityGroupParameter == null)
        {
            // With no group, the planned x still moves a quarter screen: a virtual width of 1920
            // retries 480 units further on, rather than every frame at the same x.
            m_NextInstantiateEntityPosition += UIManager.VirtualScreenSize.x * 0.25f;
            m_NextInstantiateEntityBehindPosition = 0;
            return;
        }

        m_CurrentGroup = lEntityGroupParameter;
        _onEntityGroupInstanciated(lEntityGroupParameter);

        if (lEntityGroupParameter.isAffectingInterval == true)
        {
            // LevelIndex 1 uses entry 0, and levels beyond the arrays reuse the last entry.
            int lIndice = (StandardRunDecorSectionFactory.LevelIndex - 1);
            lIndice = lIndice >= m_minIntervalArray.Length ? m_minIntervalArray.Length - 1 : lIndice;
            float lInterval = Rng.Range(m_minIntervalArray[lIndice], m_maxIntervalArray[lIndice]);
            BlocLayout.activeFloor.setEntityGroupEnd(m_NextInstantiateEntityPosition + lEntityGroupParameter.groupWidth);

            m_EndOfLastGroupX = m_NextInstantiateEntityPosition + lEntityGroupParameter.groupWidth;
            // Example: at x 1000 with a groupWidth of 300 and an interval of 150, the group ends
            // at 1300 and the next spawn is at 1450.
            m_NextInstantiateEntityPosition += (lEntityGroupParameter.groupWidth + lInterval);
            m_NextInstantiateEntityBehindPosition = lEntityGroupParameter.groupWidth;
            // Groups whose name contains Witch get an extra full screen width of empty space after
            // them.
            if (lEntityGroupParameter.name.Contains("Witch"))
            {
                m_NextInstantiateEntityPosition += UIManager.VirtualScreenSize.x;
            }
        }

    }

    /// <summary>
    /// Every selector change re-rolls the boost delay, so switching modes restarts the boost timer.
    /// </summary>
    private void setEntityManagerSelector(Func<EntityManager> selector)
    {
        m_EntityManagerSelector = selector;
        chooseTimeForNextBoost();
    }

	void chooseTimeForNextBoost()
	{
		_boostDelay = UnityEngine.Random.Range(_minBoostDelay, _maxBoostDelay);
	}

    private EntityManager defaultEntityManagerSelector()
    {
        // When the delay has run out, the boost manager is returned and a new delay is drawn.
        // Otherwise the weights are recomputed on each call, because dead intervals and the
        // distance band change as the runner moves.
        if (_boostDelay <= 0)
        {
            chooseTimeForNextBoost();
            return _boostManager;
        }
        computeCumulatedProbabilityArray();
        return getRandomEntityManager();
    }

    private EntityManager noEntitiesForDurationEntityManagerSelector()
    {
        // The first call after enableFeverMode(false) starts a one-second pause with no manager,
        // so addNewBlock only advances the planned x. After the pause the default selector is
        // restored and used for this call.
        if (m_NoEntitiesTimer < 0) //start timer
        {
            m_NoEntitiesTimer = Time.time + 1;
            return null;
        }
        else if(Time.time > m_NoEntitiesTimer) // end timer
        {
            setEntityManagerSelector(defaultEntityManagerSelector);
            return defaultEntityManagerSelector();
        } else // inside timer
        {
            return null;
        }
    }

    private EntityManager feverModeEntityManagerSelector()
    {
        return _bonusCoinsManager;
    }

    int m_NumCoinBlockPending;
    private EntityManager coinBocksEntityManagerSelector()
    {
        // forceCoinBlock sets the count to 2. The first call returns normal coins with 1 left; the
        // second returns them again and restores the default selector. A call that spawns nothing
        // still uses up a count.
        --m_NumCoinBlockPending;
        if(m_NumCoinBlockPending == 0)
        {
            setEntityManagerSelector(defaultEntityManagerSelector);
        }

        return _normalCoinsManager;
    }

    private void computeCumulatedProbabilityArray()
    {
        // Weights for manager i come from entry i of the band, after the band has zeroed managers
        // whose dead interval has not passed.
        EntityManagerGap lEntityManagerGap = getEntityManagerGapBasedOnDistance();

        lEntityManagerGap.updateProbabilities(entityManagerArray);

        float lProbabilitiesSum = lEntityManagerGap.getAppearanceProbalitySum();

        if(lProbabilitiesSum == 0)
        {
            // With all zeros, getRandomEntityManager finds no match for any roll above zero and
            // returns null.
            Array.Clear(m_CumulatedProbabilityArray, 0, entityManagerArray.Length);
        }
        else
        {
            float lCumulatedProbability = 0;

            for (int i = 0; i < entityManagerArray.Length; ++i)
            {
                // Example: weights [20, 0, 60] sum to 80 and give cumulative values [0.25, 0.25,
                // 1.0].
                float lProbabilityRelativeToSum = lEntityManagerGap.appearanceProbabilityArray[i] / lProbabilitiesSum;
                lCumulatedProbability += lProbabilityRelativeToSum;
                m_CumulatedProbabilityArray[i] = lCumulatedProbability;
            }
        }
    }

    private EntityManager getRandomEntityManager()
    {
        float lRandom = Rng.UnitValue;
        for (int i = 0; i < entityManagerArray.Length; ++i)
        {
            // The first entry at or above the roll wins, so a zero-weight manager, whose value
            // equals the previous one, is never chosen.
            if (lRandom <= m_CumulatedProbabilityArray[i])
            {
                return entityManagerArray[i];
            }
        }
        return null;
    }

    public void enableFeverMode(bool enable)
    {
        if (enable)
        {
            setEntityManagerSelector(feverModeEntityManagerSelector);
            // Clears pooled objects except the four named types. The planned x is then set half a
            // screen ahead of the runner, and the interrupted group is told to stop spawning.
            SingletonMonoBehaviour<PoolManager>.Instance.clearObjectsExcept("FlyingScore", "QuestHintBrushPast", "QuestHintLoveHeart", "QuestHintTouchObject");

            m_NextInstantiateEntityPosition = SingletonMonoBehaviour<RunnerSingleton>.Instance.transform.position.x + UIManager.VirtualScreenSize.x / 2f;
            // m_CurrentGroup is only set after a group spawns, so it is skipped if fever starts
            // before any group.
            if (m_CurrentGroup != null)
            {
                m_CurrentGroup.stopInstanciation();
            }

            // The first fever group spawns at once, without waiting for Update.
            addNewBlock();
        }
        else
        {
            // -1 tells the pause selector to start its timer on its first call.
            m_NoEntitiesTimer = -1;
            setEntityManagerSelector(noEntitiesForDurationEntityManagerSelector);
        }
    }
    public float getEndOfLastGroupX()
    {
        return m_EndOfLastGroupX;
    }

    /// <summary>
    /// Makes the next two blocks normal coin groups before the default selector returns.
    /// </summary>
    public void forceCoinBlock()
    {
        setEntityManagerSelector(coinBocksEntityManagerSelector);
        m_NumCoinBlockPending = 2;
    }

    private void Awake()
    {
    }

}
