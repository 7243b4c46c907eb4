using brasatia.model;
using brasatia.statistics.mission;

/// <summary>
/// Answers hero ownership and price questions for mission selection.
/// </summary>
public class HeroAvailabilityProvider : GlobalGameInfoProvider {
    public bool hasSeveralCharacters()
    {
        // Having more than one character means owning the knight or the archer besides the
        // wizard, the starting hero.
        return isHeroAvailable(HeroType.KNIGHT) || isHeroAvailable(HeroType.ARCHER);
    }

    public bool isHeroAvailable(HeroType hero) {
        // The dictionary indexer throws if the hero has no registry entry.
        HeroData heroData = HeroRegistry.Instance.HeroDataByType[hero];
        return heroData.IsBought;
    }

    public bool canBuyHero(HeroType hero)
    {
        int level = GameManager.localPlayer.playerStat.Level;
        HeroData heroData = HeroRegistry.Instance.HeroDataByType[hero];
        return heroData.IsUnlockableAt(level);
    }
}
