/*
 * Builds the localized objective text for a mission by visiting its descriptor tree. Each leaf
 * descriptor maps to a translation key plus its target values, while wrapper descriptors visit
 * what they wrap and may wrap that text again, as hero filters and one-run limits do. Translations
 * go through a TranslationBundle; without one, a default bundle calls Localizer.
 * CreateMissionDisplay pairs the text with a whole-number progression percent in MissionDisplay,
 * which can append it, and DescribeMission returns the text alone.
 */
using System;
using System.Collections.Generic;
using brasatia.model;
using brasatia.statistics.mission.common;
using brasatia.statistics.mission.missions;
using brasatia.statistics.mission.missions.description;
using brasatia.utils;
using UnityEngine;

public class MissionTextVisitor : MissionDescriptorVisitorBase<string, object>, MissionDescriptorVisitor<string, object>
{
    /// <summary>
    /// Title plus percent; a negative percent means none is shown.
    /// </summary>
    public struct MissionDisplay
    {
        public readonly String title;
        public int progressionPercent;

        public MissionDisplay(String title, int progressionPercent)
        {
            this.title = title;
            this.progressionPercent = progressionPercent;
        }

        /// <summary>
        /// For example the title "Run 500m" with 42 gives "Run 500m (42%)"; with -1 the title comes
        /// back alone, and 0 still appends " (0%)".
        /// </summary>
        public String formatTextWithProgression()
        {
            string text = title;
            if (progressionPercent >= 0)
            {
                text += " (" + progressionPercent + "%)";
            }
            return text;
        }
    }

    /// <summary>
    /// Adapter that sends every key and its arguments to Localizer.Get.
    /// </summary>
    private class DefaultLocaleTranslationBundle : TranslationBundle
    {
        public string Translate(string key, params object[] parameters)
        {
            return Localizer.Get(key, parameters);
        }
    }

    /// <summary>
    /// Unlike DescribeMission, a null result from the visitor is kept as the title here.
    /// </summary>
    public static MissionDisplay CreateMissionDisplay(Mission mission, TranslationBundle translationBundle = null)
    {
        MissionDescriptor missionDescriptor = mission.Description.getMissionDescriptor();
        var text = missionDescriptor.accept(new MissionTextVisitor(translationBundle), null);
        // Progression is read from the mission itself, while the text comes only from its
        // description.
        int progressionPercent = getProgressionPercentage(mission);
        return new MissionDisplay(text, progressionPercent);
    }

    /// <summary>
    /// Achievement goals have no objective text here: they give an empty one.
    /// </summary>
    public static string DescribeMission(MissionDescription descriptor, TranslationBundle translationBundle = null)
    {
        // A null bundle falls back to Localizer through the constructor, and ?? turns a null
        // visitor result into an empty string.
        return descriptor.getMissionDescriptor().accept(new MissionTextVisitor(translationBundle), null) ?? string.Empty;
    }

    /// <summary>
    /// SINGLE_RUN missions return -1, so no percent is appended. Others are truncated, not rounded:
    /// 0.999 gives 99.
    /// </summary>
    private static int getProgressionPercentage(Mission mission)
    {
        if (mission.Description.Scope == MissionScope.SINGLE_RUN)
        {
            return -1;
        }
        // MQuestLine's bar label rounds the same value instead, so progression 0.456 shows 46% on
        // the bar and 45 here.
        return (int) (mission.Progression.getProgression() * 100);
    }

    /// <summary>
    /// Filled by Localizer.Get when the class is first initialized, so these names use the language
    /// active at that time and ignore any bundle passed to the constructor. Only these four item
    /// types have a name; getConsumableName throws for the rest.
    /// </summary>
    private static Dictionary<ConsumableItemType, string> s_consumableNameToBuy = new Dictionary<ConsumableItemType, string>()
    {
        {ConsumableItemType.HEAD_START, Localizer.Get("consumables.headStart.name")},
        {ConsumableItemType.POTION_XP, Localizer.Get("consumables.potionXP.name")},
        {ConsumableItemType.DEATH_CANON, Localizer.Get("consumables.canonBlast.name")},
        {ConsumableItemType.RESURRECTION, Localizer.Get("consumables.resurrect.name")}
    };

    /// <summary>
    /// Never null after construction.
    /// </summary>
    private TranslationBundle m_translationBundle;

    /// <summary>
    /// A null bundle is replaced by the Localizer-backed default, so visit methods can call
    /// Translate without checks.
    /// </summary>
    public MissionTextVisitor(TranslationBundle translationBundle)
    {
        if (translationBundle == null)
        {
            this.m_translationBundle = new DefaultLocaleTranslationBundle();
        }
        else
        {
            this.m_translationBundle = translationBundle;
        }
    }

    /// <summary>
    /// Unlisted objects get the literal "n/a", which is not translated.
    /// </summary>
    private string getObjectToDoge(DecorCollidableObject decorCollidableObject)
    {
        string objectToDogeName;
        switch (decorCollidableObject)
        {
            case DecorCollidableObject.SHIELD:
                objectToDogeName = this.m_translationBundle.Translate("missions.decorElement.shield");
                break;
            case DecorCollidableObject.CROWN:
                objectToDogeName = this.m_translationBundle.Translate("missions.decorElement.crown");
                break;
            case DecorCollidableObject.CAGE:
                objectToDogeName = this.m_translationBundle.Translate("missions.decorElement.cage");
                break;
            case DecorCollidableObject.CANDLESTICK:
                objectToDogeName = this.m_translationBundle.Translate("missions.decorElement.candlestick");
                break;
            case DecorCollidableObject.PRINCESS:
                objectToDogeName = this.m_translationBundle.Translate("missions.decorElement.princess");
                break;
            default:
                objectToDogeName = "n/a";
                break;
        }
        return objectToDogeName;
    }

    /// <summary>
    /// Same fallback as getObjectToDoge; the key names differ from the enum names, for example
    /// SPIKE_BALL reads missions.enemy.ball.
    /// </summary>
    private string getEnemyObjectToDoge(EnemyObject enemyObjectToDoge)
    {
        string objectToDogeName;
        switch (enemyObjectToDoge)
        {
            case EnemyObject.SPIKE_BALL:
                objectToDogeName = this.m_translationBundle.Translate("missions.enemy.ball");
                break;
            case EnemyObject.AXE:
                objectToDogeName = this.m_translationBundle.Translate("missions.enemy.axe");
                break;
            case EnemyObject.TRUNK:
                objectToDogeName = this.m_translationBundle.Translate("missions.enemy.trunk");
                break;
            case EnemyObject.SPIKE_WHEEL:
                objectToDogeName = this.m_translationBundle.Translate("missions.enemy.wheel");
                break;
            case EnemyObject.WITCH:
                objectToDogeName = this.m_translationBundle.Translate("missions.enemy.witch");
                break;
            case EnemyObject.FIREBALL:
                objectToDogeName = this.m_translationBundle.Translate("missions.enemy.fireball");
                break;
            case EnemyObject.SPIKE_CARPET:
                objectToDogeName = this.m_translationBundle.Translate("missions.enemy.carpet");
                break;
            default:
                objectToDogeName = "n/a";
                break;
        }
        return objectToDogeName;
    }

    /// <summary>
    /// Returns empty text rather than a translated key.
    /// </summary>
    public string visit(DummyDescriptor missionDescription, object arg)
    {
        return string.Empty;
    }

    public string visit(CollectShieldDescriptor missionDescription, object arg)
    {
        // Leaf objectives like this one pass targetValue as the only format argument of their key.
        return this.m_translationBundle.Translate("missions.objectives.collectShield", missionDescription.targetValue);
    }

    public string visit(RunDistanceDescriptor missionDescription, object arg)
    {
        return this.m_translationBundle.Translate("missions.objectives.distance", missionDescription.targetValue);
    }

    public string visit(CollectCoinDescriptor missionDescription, object arg)
    {
        return this.m_translationBundle.Translate("missions.objectives.collectCoin", missionDescription.targetValue);
    }

    public string visit(TouchObjectDescriptor missionDescription, object arg)
    {
        String objectToDodgeName = this.getObjectToDoge(missionDescription.objectToDoge);
        // The object name is argument 0 and the target is argument 1, so the translated string's
        // placeholders must follow that order.
        return this.m_translationBundle.Translate("missions.objectives.touchObject", objectToDodgeName, missionDescription.targetValue);
    }

    public string visit(SurviveDragonDescriptor missionDescription, object arg)
    {
        return this.m_translationBundle.Translate("missions.objectives.surviveDragon", missionDescription.targetValue);
    }

    public string visit(GiftItemsDescriptor missionDescription, object arg)
    {
        return this.m_translationBundle.Translate("missions.objectives.giftItem", missionDescription.targetValue);
    }

    public string visit(DashDescriptor missionDescription, object arg)
    {
        return this.m_translationBundle.Translate("missions.objectives.dash", missionDescription.targetValue);
    }

    public string visit(HoverWithArcherDescriptor missionDescription, object arg)
    {
        return this.m_translationBundle.Translate("missions.objectives.glide", missionDescription.targetValue);
    }

    public string visit(FlyWithWizardDescriptor missionDescription, object arg)
    {
        return this.m_translationBundle.Translate("missions.objectives.fly", missionDescription.targetValue);
    }

    public string visit(EnterCastleDescriptor missionDescription, object arg)
    {
        return this.m_translationBundle.Translate("missions.objectives.enterCastle", missionDescription.targetValue);
    }

    public string visit(CashShieldDescriptor missionDescription, object arg)
    {
        return this.m_translationBundle.Translate("missions.objectives.cashShield", missionDescription.targetValue);
    }

    public string visit(PlayLotteryDescriptor missionDescription, object arg)
    {
        return this.m_translationBundle.Translate("missions.objectives.playLottery", missionDescription.targetValue);
    }

    public string visit(KillEnemiesDescriptor missionDescription, object arg)
    {
        return this.m_translationBundle.Translate("missions.objectives.killEnemy", missionDescription.targetValue);
    }

    public string visit(AvoidCoinsDescriptor missionDescription, object arg)
    {
        // Passes Distance, not targetValue, as the argument.
        return this.m_translationBundle.Translate("missions.objectives.avoidCoins", missionDescription.Distance);
    }

    public string visit(BrushPastObstacleDescriptor missionDescription, object arg)
    {
        string objectToDodgeName = this.getEnemyObjectToDoge(missionDescription.objectToDodge);
        // Same argument order as touchObject: the enemy name first, then the target.
        return this.m_translationBundle.Translate("missions.objectives.nearMiss", objectToDodgeName, missionDescription.targetValue);
    }

    public string visit(CompleteDungeonGameDescriptor missionDescription, object arg)
    {
        return this.m_translationBundle.Translate("missions.objectives.dungeonChallenge", missionDescription.targetValue);
    }

    public string visit(ControlledDeathDescriptor missionDescription, object arg)
    {
        // Both distances are passed as format arguments to the key.
        return this.m_translationBundle.Translate("missions.objectives.controlledDeath", missionDescription.MinDistance, missionDescription.MaxDistance);
    }

    public string visit(BuyItemDescriptor missionDescription, object arg)
    {
        string consumableName = this.getConsumableName(missionDescription.itemToBuy);
        // Only the item name is passed; there is no count argument.
        return this.m_translationBundle.Translate("missions.objectives.buyItem", consumableName);
    }

    private string getConsumableName(ConsumableItemType itemToBuy)
    {
        string consumableName;
        if (!s_consumableNameToBuy.TryGetValue(itemToBuy, out consumableName))
        {
            throw new Exception("no name set for " + itemToBuy);
        }
        return consumableName;
    }

    public string visit(BuyHeroDescriptor missionDescription, object arg)
    {
        // Any hero type other than KNIGHT is named as the archer; the name is upper-cased with
        // ToUpper, which follows the current culture.
        string heroName = missionDescription.heroType == HeroType.KNIGHT ? this.m_translationBundle.Translate("hero.knight.name") : this.m_translationBundle.Translate("hero.archer.name");
        return this.m_translationBundle.Translate("missions.objectives.buyHero", heroName.ToUpper());
    }

    public string visit(HeroFilterDescriptor missionDescription, object arg)
    {
        // The wrapped objective is described first and becomes the argument of a hero-specific
        // key, for example HeroType.WIZARD reads missions.specificHero.wizard, so a key must exist
        // for each hero type name.
        var description = missionDescription.missionDescriptor.accept(this, null);
        var key = "missions.specificHero." + missionDescription.heroType.ToString().ToLower();
        return this.m_translationBundle.Translate(key, description);
    }

    public string visit(SeveralRunsDescriptor missionDescription, object arg)
    {
        // Several-run and single-run wrappers add no text of their own.
        return missionDescription.missionDescriptor.accept(this, null);
    }

    public string visit(SingleRunDescriptor missionDescription, object arg)
    {
        return missionDescription.missionDescriptor.accept(this, null);
    }

    public string visit(MissionScopeDescriptor missionDescription, object arg)
    {
        var description = missionDescription.missionDescriptor.accept(this, null);
        // Only ONLY_ONE_RUN adds wording; any other limitation returns the inner text unchanged.
        if (missionDescription.limitation == MissionScopeDescriptor.Limitation.ONLY_ONE_RUN)
        {
            return this.m_translationBundle.Translate("missions.oneRun", description);
        }
        return description;
    }
}
