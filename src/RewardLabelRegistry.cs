/*
 * Static constructor fills two lookup tables that map wheel gain ids and consumable item types to
 * string labels. The three shared constants make a wheel head start and a head-start consumable
 * carry the same label, and the same goes for canon blast and resurrect.
 */
using System.Collections.Generic;
using brasatia.statistics.mission.missions.description;

public class RewardLabelRegistry
{
    private const string HeadStartLabel = "headStart";
    private const string CanonBlastLabel = "canonBlast";
    private const string ResurrectLabel = "resurrect";

    /// <summary>
    /// Public mutable static fields; the constructor assigns them, and any code can replace or
    /// change them later.
    /// </summary>
    public static Dictionary<WheelGainId, string> WheelGainLabels;

    public static Dictionary<ConsumableItemType, string> ConsumableItemLabels;

    static RewardLabelRegistry()
    {
        // Dictionary.Add throws on a duplicate key, so an enum value listed twice would make the
        // type initializer fail on first use.
        WheelGainLabels = new Dictionary<WheelGainId, string>();
        WheelGainLabels.Add(WheelGainId.HEADSTART, HeadStartLabel);
        WheelGainLabels.Add(WheelGainId.CANONBLAST, CanonBlastLabel);
        WheelGainLabels.Add(WheelGainId.RESURRECT, ResurrectLabel);
        WheelGainLabels.Add(WheelGainId.COINS_100, "coins_100");
        WheelGainLabels.Add(WheelGainId.COINS_500, "coins_500");
        WheelGainLabels.Add(WheelGainId.COINS_1000, "coins_1000");
        WheelGainLabels.Add(WheelGainId.MALUS, "malus");
        WheelGainLabels.Add(WheelGainId.NOTHING, "nothing");

        ConsumableItemLabels = new Dictionary<ConsumableItemType, string>();
        ConsumableItemLabels.Add(ConsumableItemType.HEAD_START, HeadStartLabel);
        ConsumableItemLabels.Add(ConsumableItemType.DEATH_CANON, CanonBlastLabel);
        ConsumableItemLabels.Add(ConsumableItemType.RESURRECTION, ResurrectLabel);
        // POTION_XP has no wheel counterpart. Indexing either dictionary with a value that is not
        // listed throws KeyNotFoundException.
        ConsumableItemLabels.Add(ConsumableItemType.POTION_XP, "potionXP");
    }
}
