#pragma warning disable 618


using UnityEngine;
using brasatia.runner.states;
using brasatia.model;
using brasatia.statistics.core;
using brasatia.statistics.mission;
using brasatia.statistics.mission.missions.description;

public class RunnerSingleton : SingletonMonoBehaviour<RunnerSingleton>
{

    /// <summary>
    /// Ajustement de la difficulté.
    /// </summary>
    public const int CANON_PRICE_SINGLE = 1500;
    /// <summary>
    /// Ajustement de la difficulté.
    /// </summary>
    public const int RESURRECT_PRICE_SINGLE = 3500;

    public KnightManager knightManager;

    public WizardManager wizardManager;

    public ArcherManager archerManager;

    // Setup of the current character.
    private HeroData currentHeroSetup;

    // All the consumable offers used during a game.
    private ConsumableOffer[] consumableListItems;

    private ConsumableItem headStartItem;
    private ConsumableItem potionXpItem;
    private ConsumableItem deathCanon;
    private ConsumableItem resurrectItem;

    // All the boosts used during a game.
    private BoostItem[] boostListInventroys;

    // Currently selected character.
    private BaseRunnerManager m_runnerManager;

    // Does the game need to apply the currently selected character
    // at startup.
    private bool needToApplyCharacter = true;

    /// <summary>
    /// Setup of the currently selected character.
    /// </summary>
    public HeroData CurrentHeroSetup
    {
        get { return currentHeroSetup; }
    }

    /// <summary>
    /// All the consumable offers used during a game.
    /// </summary>
    public ConsumableOffer[] ConsumableOffers
    {
        get { return consumableListItems; }
    }

    /// <summary>
    /// Start consumable representing the head start item.
    /// </summary>
    public ConsumableItem HeadStartItem
    {
        get { return headStartItem; }
    }

    /// <summary>
    /// Start consumable representing the potion item.
    /// </summary>
    public ConsumableItem PotionXpItem
    {
        get { return potionXpItem; }
    }

    /// <summary>
    /// End consumable representing the death canon.
    /// </summary>
    public ConsumableItem DeathCanonItem
    {
        get { return deathCanon; }
    }

    /// <summary>
    /// End consumable representing the resurrect.
    /// </summary>
    public ConsumableItem ResurrectionItem
    {
        get { return resurrectItem; }
    }

    /// <summary>
    /// All the boosts used during a game.
    /// </summary>
    public BoostItem[] BoostUpgrades
    {
        get { return boostListInventroys; }
    }

    /// <summary>
    /// Currently selected character.
    /// </summary>
    public BaseRunnerManager ActiveRunner
    {
        get
        {
            return m_runnerManager;
        }
        set
        {
            if (value == m_runnerManager)
            {
                return;

            }

            m_runnerManager = value;

            // Every hero manager and its interval system is switched off first, so that only the
            // new runner's pair is left active below.
            knightManager.enabled = false;
            wizardManager.enabled = false;
            archerManager.enabled = false;

            ObjectHelper.SetActive(knightManager.intervalSystem.gameObject, false);
            ObjectHelper.SetActive(wizardManager.intervalSystem.gameObject, false);
            ObjectHelper.SetActive(archerManager.intervalSystem.gameObject, false);


            m_runnerManager.enabled = true;

            ObjectHelper.SetActive(m_runnerManager.intervalSystem.gameObject, true);

            // On the first assignment (made from Awake via the saved choice) the runner is only
            // selected. Later switches also restart the runner and reset it.
            if (needToApplyCharacter)
            {
                needToApplyCharacter = false;
            }
            else
            {
                // Launch the game.
                m_runnerManager.Start();
                m_runnerManager.resetRunnerManager();
            } 

            // The hero data is taken from whichever manager ended up enabled. This runs after the
            // Start/reset call, so code reached from those calls still sees the previous
            // CurrentHeroSetup.
            if (knightManager.enabled)
            {
                currentHeroSetup = HeroRegistry.Instance.KnightData;
            }

            if (wizardManager.enabled)
            {
                currentHeroSetup = HeroRegistry.Instance.WizardData;
            }

            if (archerManager.enabled)
            {
                currentHeroSetup = HeroRegistry.Instance.ArcherData;
            }
        }
    }



    /// <summary>
    /// Set the current runner depending of the value
    /// stored in local memory and change active character;
    /// </summary>
    /// <param name="type"></param>
    public void setCurrentCharacterRunnerFromType(HeroType type)
    {
        applyCurrentCharacter(type);

        PlayerPrefsStore.SetInt("PREF_CHARACTER_SELECTED", (int)type);
    }

    /// <summary>
    /// Any type other than WIZARD or ARCHER, including an unknown stored value, falls back to the
    /// knight.
    /// </summary>
    private void applyCurrentCharacter(HeroType type)
    {
        

        // return the type of character selected.
        if (type == HeroType.WIZARD)
        {
            ActiveRunner = wizardManager;

        }
        else
        if (type == HeroType.ARCHER)
        {
            ActiveRunner = archerManager;
        }
        else
        {
            ActiveRunner = knightManager;
        }

        // Refresh Target with the current hero.
        StatisticsEventHookBehaviour.Instance.dispatchEvent(StatisticsEventType.HERO_CHANGED, 0);

    }

    public override void Awake()
    {
        base.Awake();

        // Init the differents type of differents tipe of consumable items.
        headStartItem = new ConsumableItem(ConsumableItemType.HEAD_START, 3);
        potionXpItem = new ConsumableItem(ConsumableItemType.POTION_XP, 3);
        deathCanon = new ConsumableItem(ConsumableItemType.DEATH_CANON, 3);
        resurrectItem = new ConsumableItem(ConsumableItemType.RESURRECTION, 3);

        // Add all the consummables to the array.
        consumableListItems = new ConsumableOffer[8];
        consumableListItems[0] = new ConsumableOffer(potionXpItem, 500, 1);
        consumableListItems[1] = new ConsumableOffer(headStartItem, 1000, 1);
        consumableListItems[2] = new ConsumableOffer(deathCanon, CANON_PRICE_SINGLE, 1);
        consumableListItems[3] = new ConsumableOffer(resurrectItem, RESURRECT_PRICE_SINGLE, 1);
        consumableListItems[4] = new ConsumableOffer(potionXpItem, 1250, 3);
        consumableListItems[5] = new ConsumableOffer(headStartItem, 2500, 3);
        consumableListItems[6] = new ConsumableOffer(deathCanon, 4000, 3);
        consumableListItems[7] = new ConsumableOffer(resurrectItem, 9000, 3);

        // Add all the boost.
        boostListInventroys = new BoostItem[4];
        boostListInventroys[0] = new BoostItem(BoostItem.BoostType.COIN_MAGNET, new int[] { 2500, 7500, 25000, 60000 });
        boostListInventroys[1] = new BoostItem(BoostItem.BoostType.FAST_FORWARD, new int[] { 2500, 7500, 25000, 60000 });
        boostListInventroys[2] = new BoostItem(BoostItem.BoostType.FEVER_MODE, new int[] { 2500, 7500, 25000, 60000 });
        boostListInventroys[3] = new BoostItem(BoostItem.BoostType.PROTECTION_SHIELD, new int[] { 2500, 7500, 25000, 60000 });

        // Set the runner depending of current character saved in local memory.
        selectSavedCharacter();

        // Apply current character.
        setCurrentCharacterRunnerFromType(m_runnerManager.getHeroType());
        
    }


    /// <summary>
    /// Set the current runner depending of the value
    /// stored in local memory.
    /// </summary>
    public void selectSavedCharacter()
    {


        // When nothing has been saved, the default is whatever HeroType has the value 1.
        HeroType type = (HeroType)PlayerPrefsStore.GetInt("PREF_CHARACTER_SELECTED", 1);

        applyCurrentCharacter(type);

    }

    /// <summary>
    /// Can use consumables at the beginning of a game.
    /// </summary>
    /// <returns>Returns TRUE is the user can use consumables. Otherwise, FALSE.</returns>
    public bool canUseStartConsummable()
    {
        // Start consumables also need at least one head start or one XP potion in stock. End
        // consumables only need the shared checks.
        return canUseConsummable() && (headStartItem.Count > 0 || potionXpItem.Count > 0);
    }

    /// <summary>
    /// Can use consumables at the end of a game.
    /// </summary>
    /// <returns>Returns TRUE is the user can use consumables. Otherwise, FALSE.</returns>
    public bool canUseEndConsummable()
    {
        return canUseConsummable();
    }

    private bool canUseConsummable()
    {
        return  // Debug check.
                SingletonMonoBehaviour<DebugParameters>.Instance.gameDebugParameters.isUsingConsumable &&
                // Is there any level chunks?
                SingletonMonoBehaviour<LevelManager>.Instance.IsDecorationScrolling;
    }

    public static bool HasCollidedWithRunner(Collider iCollider)
    {
        return GameManager.Runner.gameObject == iCollider.gameObject;
    }

    void OnEnable()
    {
        RunnerStateManager.onStateEnter += this.onStateEnter;
        RunnerStateManager.onStateExit += this.onStateExit;
    }

    void OnDisable()
    {
        RunnerStateManager.onStateEnter -= this.onStateEnter;
        RunnerStateManager.onStateExit -= this.onStateExit;
    }

    /// <summary>
    /// Collisions are ignored during the Init state, so they never reach the active runner before
    /// it is set up.
    /// </summary>
    void OnCollisionEnter(Collision iCollision)
    {
        if (RunnerStateManager.CurrentState == RunnerStates.Init)
        {
            return;
        }

        m_runnerManager.onCollisionEnter(iCollision);
    }

    void OnCollisionExit(Collision iCollision)
    {
        if (RunnerStateManager.CurrentState == RunnerStates.Init)
        {
            return;
        }

        m_runnerManager.onCollisionExit(iCollision);
    }

    void onStateEnter(RunnerState iRunnerState, object iParameter)
    {
        m_runnerManager.onStateEnter(iRunnerState);
    }

    void onStateExit(RunnerState iRunnerState, object iParameter)
    {
        m_runnerManager.onStateExit(iRunnerState);
    }

    /// <summary>
    /// Kill the runner.
    /// </summary>
    public bool kill(EnemyObject enemyType)
    {
        return m_runnerManager.kill(enemyType);
    }

    /// <summary>
    /// Starts the runner.
    /// </summary>
    /// <remarks>
    /// Warning, this function should not be called by the tutorial chunk's event, instead just select the
    /// chunk in the list to be the current chunk at the transition.
    /// Note: the transition will take the current chunk and the next one (after the current one).
    /// </remarks>
    public void enable()
    {
        // Enable the GameObject.
        ObjectHelper.SetActiveSelf(this.gameObject, true);

        m_runnerManager.startRun();
    }

    /// <summary>
    /// Disables the runner and everything linked to it.
    /// </summary>
    /// <remarks>
    /// Useful for the tutorial when transitionning to the background and the frozen screen.
    /// </remarks>
    public void disable()
    {
        // Disable the GameObject.
        ObjectHelper.SetActive(this.gameObject, false);
    }
}
