/*
 * Shows one mission as a row: objective text, icon, star rating and coin reward, an optional
 * progress bar, overlays for new and complete states, and a paid skip button. A row gets its
 * mission either from the quest log by slot, which also stores the skip callback, or directly
 * through showSpecificMission, which keeps whatever callback it already had. Both paths end in
 * showMission, which hides the whole row when there is no mission and otherwise sets every part.
 * MissionIconVisitor turns the mission's descriptor tree into the sprite name used for the icon.
 */
using System;
using Holoville.HOTween;
using brasatia.model;
using brasatia.statistics.mission.missions;
using brasatia.statistics.mission.missions.description;
using brasatia.statistics.mission.missions.progression;
using UnityEngine;

public class MQuestLine : MonoBehaviour
{
    [SerializeField]
    private UILabel m_descriptionLabel;
    [SerializeField]
    private UILabel m_rewardLabel;
    [SerializeField]
    private UISprite m_icon;
    [SerializeField]
    private UIImageButtonCustom m_skipButton;
    [SerializeField]
    private UILabel m_skipPriceLabel;
    [SerializeField]
    private UISlider m_progresionBar;
    [SerializeField]
    private UILabel m_progresionLabel;
    [SerializeField]
    private GameObject m_progresionBarParent;
    [SerializeField]
    private GameObject m_rewardOverlay;
    [SerializeField]
    private GameObject m_completeOverlay;
    [SerializeField]
    private GameObject m_newOverlay;
    [SerializeField]
    private GameObject m_stars1and3;
    [SerializeField]
    private GameObject m_stars2;
    [SerializeField]
    private UISprite[] m_starSprites1and3;

    /// <summary>
    /// Mission currently shown; null after a slot lookup that found nothing, in which case the row
    /// is inactive.
    /// </summary>
    private ActiveMission m_mission;
    /// <summary>
    /// Set only by showMissionLogQuest and invoked by onSkipMissionPressed after the coins are
    /// spent.
    /// </summary>
    private Action<MQuestLine> m_onMissionSkipped;

    public ActiveMission Mission
    {
        get
        {
            return m_mission;
        }
    }

    public ActiveMission getMission()
    {
        return m_mission;
    }



    /// <summary>
    /// The game object is activated first so that showMission can hide it again if the slot is
    /// empty. Completed missions taken from the log get the complete overlay.
    /// </summary>
    public void showMissionLogQuest(int index, bool showSkipButton, Action<MQuestLine> onMissionSkipped)
    {
        ObjectHelper.SetActive(gameObject, true);
        this.m_mission = MissionManager.Instance.questLog.RunningMissions.getMission(index);
        m_onMissionSkipped = onMissionSkipped;
        showMission(showSkipButton, true, true);
    }

    /// <summary>
    /// Passes false for the complete overlay, so a completed mission shown this way keeps the
    /// reward overlay instead.
    /// </summary>
    public void showSpecificMission(ActiveMission mission, bool useSkipButton, bool showNewBorder)
    {
        this.m_mission = mission;
        showMission(useSkipButton, false, showNewBorder);
    }

    private void showMission(bool showSkipButton, bool showCompleteOverlay, bool showNewBorder)
    {
        if (this.m_mission == null)
        {
            ObjectHelper.SetActive(gameObject, false);
            return;
        }

        // The new border needs both an active mission and the caller's request.
        ObjectHelper.SetActive(this.m_newOverlay.gameObject, m_mission.IsActive && showNewBorder);
        setIcon();
        setReward(m_mission.Description.Reward);
        // A completed mission never gets a usable skip button.
        setupSkipButton(showSkipButton && !m_mission.IsCompleted);
        setDescription(m_mission.Description);
        setProgression();
        setupCompleteOverlay(m_mission.IsCompleted && showCompleteOverlay);
    }

    /// <summary>
    /// Asks MissionIconVisitor for a sprite name; a null or empty name disables the icon sprite
    /// instead of showing a blank one.
    /// </summary>
    private void setIcon()
    {
        var iconName = this.m_mission.Description.getMissionDescriptor().accept(new MissionIconVisitor(), null);

        if (string.IsNullOrEmpty(iconName))
        {
            m_icon.enabled = false;
        }
        else
        {
            m_icon.enabled = true;
            m_icon.spriteName = iconName;
            m_icon.MakePixelPerfect();
        }
    }

    /// <summary>
    /// The complete and reward overlays are always set to opposite states.
    /// </summary>
    private void setupCompleteOverlay(bool finished)
    {
        ObjectHelper.SetActive(m_completeOverlay, finished);
        ObjectHelper.SetActive(m_rewardOverlay, !finished);
    }

    private void setProgression()
    {
        MissionProgression missionProgression = this.m_mission.Progression;
        // -1 marks no bar: completed missions and missions without progression keep it.
        float progress = -1;

        if (!m_mission.IsCompleted && missionProgression.hasProgression())
        {
            progress = missionProgression.getProgression();
        }

        // The bar shows only for missions that are not IsActive. For example 0.456 is shown as
        // 46%, and 0.125 gives 12% because Mathf.RoundToInt sends halves to the even integer.
        ObjectHelper.SetActive(m_progresionBarParent, progress >= 0 && !m_mission.IsActive);
        if (progress < 0)
        {
            return;
        }

        this.m_progresionBar.sliderValue = progress;
        this.m_progresionLabel.text = Mathf.RoundToInt(progress * 100) + "%";
    }

    /// <summary>
    /// The label's y is 7 when the same tests as in setProgression allow a bar, and 1 otherwise, so
    /// the text sits differently when the bar can appear.
    /// </summary>
    private void setDescription(MissionDescription missionDescription)
    {
        var description = MissionTextVisitor.DescribeMission(missionDescription);
        this.m_descriptionLabel.text = description;

        var missionProgression = m_mission.Progression;
        this.m_descriptionLabel.transform.localPosition = new Vector3(
            this.m_descriptionLabel.transform.localPosition.x,
            (!m_mission.IsActive) && (missionProgression.hasProgression()) && !m_mission.IsCompleted
                ? 7
                : 1,
            this.m_descriptionLabel.transform.localPosition.z
        );
    }

    /// <summary>
    /// Rows without a skip button return early, leaving the price label untouched. An unusable
    /// button is dimmed to alpha 0.3 and its collider disabled, but the price is still written.
    /// </summary>
    private void setupSkipButton(bool showSkipButton)
    {
        if (m_skipButton == null)
        {
            return;
        }

        this.m_skipButton.target.alpha = showSkipButton ? 1 : 0.3f;

        enableSkipButtonInteraction(showSkipButton);

        this.m_skipPriceLabel.text = Convert.ToString(getSkipPrice());
    }

    /// <summary>
    /// The price depends only on the mission's reward level, as MissionManager maps it.
    /// </summary>
    private int getSkipPrice()
    {
        return MissionManager.Instance.getUnlockPrice(m_mission.Description.Reward);
    }

    /// <summary>
    /// MEDIUM uses its own stars2 group. Other levels use stars1and3, where sprite 0 is never
    /// toggled: EASY hides sprites 1 and 2 (one star), HARD shows both (three stars). The array
    /// needs at least three entries.
    /// </summary>
    private void setReward(RewardLevel rewardLevel)
    {
        if (rewardLevel == RewardLevel.MEDIUM)
        {
            ObjectHelper.SetActive(this.m_stars1and3.gameObject, false);
            ObjectHelper.SetActive(this.m_stars2.gameObject, true);
        }
        else
        {
            ObjectHelper.SetActive(this.m_stars1and3.gameObject, true);
            ObjectHelper.SetActive(this.m_stars2.gameObject, false);
            ObjectHelper.SetActive(this.m_starSprites1and3[2].gameObject, rewardLevel == RewardLevel.HARD);
            ObjectHelper.SetActive(this.m_starSprites1and3[1].gameObject, rewardLevel != RewardLevel.EASY);
        }


        // The coin reward shown is looked up from the level, separately from the skip price.
        var reward = MissionManager.Instance.getReward(rewardLevel);
        this.m_rewardLabel.text = Convert.ToString(reward);
    }

    /// <summary>
    /// Coins are spent before the callback runs, so the caller receives an already paid skip.
    /// Without enough coins only the popup appears and the mission is left as it is.
    /// </summary>
    public void onSkipMissionPressed()
    {
        int price = getSkipPrice();
        if (GameManager.localPlayer.wallet.CanAfford(price))
        {
            GameManager.localPlayer.wallet.SpendCoins(price);
            m_onMissionSkipped(this);
        }
        else
        {
            MenuInterfaceManager.Instance.showPopup(Localizer.Get("common.notEnoughCoins"), 2);
        }
    }

    /// <summary>
    /// Toggles only the BoxCollider, so clicks stop without a visual change; the alpha is set in
    /// setupSkipButton. Unlike that method, this one expects m_skipButton to be set.
    /// </summary>
    public void enableSkipButtonInteraction(bool enabled)
    {
        this.m_skipButton.GetComponent<BoxCollider>().enabled = enabled;
    }
}

/// <summary>
/// Returns the icon sprite name for a mission descriptor; the scope and run wrappers forward to the
/// descriptor they wrap, so their icon comes from the inner objective.
/// </summary>
public class MissionIconVisitor : MissionDescriptorVisitorBase<string, object>, MissionDescriptorVisitor<string, object>
{
    private const string DIST_ICON = "icon_mission_01";
    private const string CANDLE_ICON = "icon_mission_02";
    private const string SHIELD_ICON = "icon_mission_03";
    private const string DRAGON_ICON = "icon_mission_11";
    private const string GIFT_ICON = "icon_mission_15";
    /// <summary>
    /// BUY_ITEM_ICON and CONSUMABLE_ICON hold the same sprite name.
    /// </summary>
    private const string BUY_ITEM_ICON = "icon_mission_13";
    private const string CONSUMABLE_ICON = "icon_mission_13";
    private const string POTION_ICON = "icon_mission_09";
    private const string DUNGEON_CHALLENGE_ICON = "icon_mission_14";
    private const string SPIKE_BALL_ICON = "icon_mission_07";
    private const string FIRE_ICON = "icon_mission_20";
    private const string SAW_ICON = "icon_mission_21";
    private const string HAMMER_ICON = "icon_mission_22";
    private const string CRANE_ICON = "icon_mission_23";
    private const string KNIVES_ICON = "icon_mission_24";
    private const string AVOID_MONEY_ICON = "icon_mission_12";
    private const string KILL_WITCH_ICON = "icon_mission_04";
    private const string LOTTERY_ICON = "icon_mission_10";
    private const string CASH_SHIELD_ICON = "icon_mission_19";
    private const string DRAGON_CASTLE_ICON = "icon_mission_08";
    private const string ENTRAVE_CRANE_ICON = "icon_mission_06";
    private const string KNIGHT_ICON = "icon_mission_16";
    private const string WIZARD_ICON = "icon_mission_17";
    private const string ARCHER_ICON = "icon_mission_18";
    private const string WITCH_ICON = "icon_mission_05";

    public string visit(CollectShieldDescriptor mission, object arg)
    {
        return SHIELD_ICON;
    }

    public string visit(RunDistanceDescriptor mission, object arg)
    {
        return DIST_ICON;
    }
    public string visit(CollectCoinDescriptor mission, object arg)
    {
        return CANDLE_ICON;
    }
    public string visit(TouchObjectDescriptor mission, object arg)
    {
        return ENTRAVE_CRANE_ICON;
    }

    public string visit(SurviveDragonDescriptor mission, object arg)
    {
        return DRAGON_ICON;
    }
    public string visit(GiftItemsDescriptor mission, object arg)
    {
        return GIFT_ICON;
    }

    public string visit(DashDescriptor mission, object arg)
    {
        return KNIGHT_ICON;
    }
    public string visit(HoverWithArcherDescriptor mission, object arg)
    {
        return ARCHER_ICON;
    }
    public string visit(FlyWithWizardDescriptor mission, object arg)
    {
        return WIZARD_ICON;
    }

    public string visit(EnterCastleDescriptor mission, object arg)
    {
        return DRAGON_CASTLE_ICON;
    }

    public string visit(CashShieldDescriptor mission, object arg)
    {
        return CASH_SHIELD_ICON;
    }

    public string visit(PlayLotteryDescriptor mission, object arg)
    {
        return LOTTERY_ICON;
    }
    public string visit(KillEnemiesDescriptor mission, object arg)
    {
        return KILL_WITCH_ICON;
    }
    public string visit(AvoidCoinsDescriptor mission, object arg)
    {
        return AVOID_MONEY_ICON;
    }
    public string visit(BrushPastObstacleDescriptor mission, object arg)
    {
        // Each listed enemy has its own icon and any other value throws, whereas
        // MissionTextVisitor gives the text "n/a" for an unlisted enemy.
        switch (mission.objectToDodge)
        {
            case EnemyObject.AXE:
                return KNIVES_ICON;
            case EnemyObject.FIREBALL:
                return FIRE_ICON;
            case EnemyObject.SPIKE_BALL:
                return SPIKE_BALL_ICON;
            case EnemyObject.SPIKE_CARPET:
                return CRANE_ICON;
            case EnemyObject.SPIKE_WHEEL:
                return HAMMER_ICON;
            case EnemyObject.TRUNK:
                return SAW_ICON;
            case EnemyObject.WITCH:
                return WITCH_ICON;
        }
        throw new System.Exception("Unknown : " + mission.objectToDodge);
    }
    public string visit(CompleteDungeonGameDescriptor mission, object arg)
    {
        return DUNGEON_CHALLENGE_ICON;
    }

    public string visit(ControlledDeathDescriptor mission, object arg)
    {
        return POTION_ICON;
    }

    public string visit(BuyItemDescriptor mission, object arg)
    {
        return BUY_ITEM_ICON;
    }

    public string visit(BuyHeroDescriptor mission, object arg)
    {
        // Only KNIGHT gets the knight icon; every other hero type, not just ARCHER, gets the
        // archer icon.
        if (mission.heroType == HeroType.KNIGHT)
        {
            return KNIGHT_ICON;
        }
        return ARCHER_ICON;
    }

    /// <summary>
    /// Uses the hero's icon rather than the icon of the wrapped objective; a hero type outside the
    /// three cases throws.
    /// </summary>
    public string visit(HeroFilterDescriptor mission, object arg)
    {
        switch (mission.heroType)
        {
            case HeroType.KNIGHT:
                return KNIGHT_ICON;
            case HeroType.WIZARD:
                return WIZARD_ICON;
            case HeroType.ARCHER:
                return ARCHER_ICON;
        }
        throw new System.Exception();
    }

    public string visit(SeveralRunsDescriptor missionDescription, object arg)
    {
        // Passes null as the argument, so any arg given to this call is not forwarded.
        return missionDescription.missionDescriptor.accept(this, null);
    }

    public string visit(SingleRunDescriptor missionDescription, object arg)
    {
        return missionDescription.missionDescriptor.accept(this, null);
    }


    public string visit(MissionScopeDescriptor missionDescription, object arg)
    {
        return missionDescription.missionDescriptor.accept(this, null);
    }
}
