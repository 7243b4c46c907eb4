using System.Collections.Generic;
using brasatia.model;
using UnityEngine;

public class HeroRegistry {

    static HeroRegistry _SingletonInstance = null;
    /// <summary>
    /// Lazily built on first access; not guarded against concurrent first calls.
    /// </summary>
    public static HeroRegistry Instance { get { if(_SingletonInstance == null) { _SingletonInstance = new HeroRegistry(); } return _SingletonInstance; } }

    public HeroData KnightData { get; private set; }
    public HeroData WizardData { get; private set; }
    public HeroData ArcherData { get; private set; }
    public Dictionary<HeroType, HeroData> HeroDataByType { get; private set; }

    private HeroRegistry() {
        // Arguments are hero type and two numbers, here 10000 and 5 for the knight.
        KnightData = new HeroData(HeroType.KNIGHT, 10000, 5);
        WizardData = new HeroData(HeroType.WIZARD, 0, 0);
        ArcherData = new HeroData(HeroType.ARCHER, 25000, 12);

        HeroDataByType = new Dictionary<HeroType, HeroData>();
        HeroDataByType[HeroType.KNIGHT] = KnightData;
        HeroDataByType[HeroType.WIZARD] = WizardData;
        HeroDataByType[HeroType.ARCHER] = ArcherData;

        // Costume index 0 is free for every hero; the second CostumeItem argument is the
        // CostumeId.
        KnightData.Vanities = new CostumeItem[3];
        KnightData.Vanities[0] = new CostumeItem(HeroType.KNIGHT, 0, 0, 0);
        KnightData.Vanities[1] = new CostumeItem(HeroType.KNIGHT, 1, 30000, 0);
        KnightData.Vanities[2] = new CostumeItem(HeroType.KNIGHT, 2, 50000, 0);

        WizardData.Vanities = new CostumeItem[3];
        WizardData.Vanities[0] = new CostumeItem(HeroType.WIZARD, 0, 0, 0);
        WizardData.Vanities[1] = new CostumeItem(HeroType.WIZARD, 1, 12500, 0);
        WizardData.Vanities[2] = new CostumeItem(HeroType.WIZARD, 2, 20000, 0);

        ArcherData.Vanities = new CostumeItem[3];
        ArcherData.Vanities[0] = new CostumeItem(HeroType.ARCHER, 0, 0, 0);
        ArcherData.Vanities[1] = new CostumeItem(HeroType.ARCHER, 1, 35000, 0);
        ArcherData.Vanities[2] = new CostumeItem(HeroType.ARCHER, 2, 70000, 0);

        // The wizard is owned from the start, matching its zero price.
        WizardData.IsBought = true;
    }
}
