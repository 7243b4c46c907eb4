/*
 * Holds one lazily created registry with a HeroData for each of the three hero types. The costume
 * lists are attached after the dictionary is built, and only the wizard starts out bought.
 */
using System.Collections.Generic;
using brasatia.model;
using UnityEngine;

public class HeroRegistry {

    static HeroRegistry _SingletonInstance = null;
    /// <summary>
    /// The instance is created on first access and reused after that.
    /// </summary>
    public static HeroRegistry Instance { get { if(_SingletonInstance == null) { _SingletonInstance = new HeroRegistry(); } return _SingletonInstance; } }

    public HeroData KnightData { get; private set; }
    public HeroData WizardData { get; private set; }
    public HeroData ArcherData { get; private set; }
    public Dictionary<HeroType, HeroData> HeroDataByType { get; private set; }

    private HeroRegistry() {
        KnightData = new HeroData(HeroType.KNIGHT, 10000, 5);
        WizardData = new HeroData(HeroType.WIZARD, 0, 0);
        ArcherData = new HeroData(HeroType.ARCHER, 25000, 12);

        HeroDataByType = new Dictionary<HeroType, HeroData>();
        // The dictionary and the named properties point to the same HeroData objects, so a change
        // made through either is seen by both.
        HeroDataByType[HeroType.KNIGHT] = KnightData;
        HeroDataByType[HeroType.WIZARD] = WizardData;
        HeroDataByType[HeroType.ARCHER] = ArcherData;

        // Costume index 0 is free for every hero; the second CostumeItem argument is the
        // CostumeId. Each array is filled before it is handed over: the Vanities setter reads it at
        // once to restore the saved costume.
        CostumeItem[] knightVanities = new CostumeItem[3];
        knightVanities[0] = new CostumeItem(HeroType.KNIGHT, 0, 0, 0);
        knightVanities[1] = new CostumeItem(HeroType.KNIGHT, 1, 30000, 0);
        knightVanities[2] = new CostumeItem(HeroType.KNIGHT, 2, 50000, 0);
        KnightData.Vanities = knightVanities;

        CostumeItem[] wizardVanities = new CostumeItem[3];
        wizardVanities[0] = new CostumeItem(HeroType.WIZARD, 0, 0, 0);
        wizardVanities[1] = new CostumeItem(HeroType.WIZARD, 1, 12500, 0);
        wizardVanities[2] = new CostumeItem(HeroType.WIZARD, 2, 20000, 0);
        WizardData.Vanities = wizardVanities;

        CostumeItem[] archerVanities = new CostumeItem[3];
        archerVanities[0] = new CostumeItem(HeroType.ARCHER, 0, 0, 0);
        archerVanities[1] = new CostumeItem(HeroType.ARCHER, 1, 35000, 0);
        archerVanities[2] = new CostumeItem(HeroType.ARCHER, 2, 70000, 0);
        ArcherData.Vanities = archerVanities;

        // This is set after the costumes are assigned.
        WizardData.IsBought = true;
    }
}
