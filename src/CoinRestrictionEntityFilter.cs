/*
 * Decides whether an entity group may spawn, from the group's CoinsEntityGroupParameter and the
 * hero type of the active runner. EntityManager installs this filter only for COIN_RESTRICTION
 * managers while an AVOID_COINS mission is active. EntityGap calls accept for each random pick and
 * treats a rejection as a failed try.
 */
using System;
using brasatia.model;

public class CoinRestrictionEntityFilter : EntityFilter
{
    public bool accept(EntityGroupParameters entityGroup)
    {
        CoinsEntityGroupParameter lCondition = entityGroup.GetComponent<CoinsEntityGroupParameter>();
        // Groups without the coin parameter carry no restriction and are always accepted.
        if (lCondition == null)
        {
            return true;
        }

        switch (lCondition.runWithoutCoinRestriction)
        {
            case CoinsEntityGroupParameter.RunWithoutCoinRestriction.NO_RESTRICTION:
                return true;
            case CoinsEntityGroupParameter.RunWithoutCoinRestriction.NEVER:
                return false;
            // Each ALLOW_FOR case accepts the group only when the active runner's hero is one of
            // the named types; for example, ALLOW_FOR_KNIGHT_ARCHER rejects a wizard run.
            case CoinsEntityGroupParameter.RunWithoutCoinRestriction.ALLOW_FOR_KNIGHT:
                return isUsingKnight();
            case CoinsEntityGroupParameter.RunWithoutCoinRestriction.ALLOW_FOR_WIZARD:
                return isUsingWizard();
            case CoinsEntityGroupParameter.RunWithoutCoinRestriction.ALLOW_FOR_ARCHER:
                return isUsingArcher();
            case CoinsEntityGroupParameter.RunWithoutCoinRestriction.ALLOW_FOR_KNIGHT_WIZARD:
                return isUsingKnight() || isUsingWizard();
            case CoinsEntityGroupParameter.RunWithoutCoinRestriction.ALLOW_FOR_KNIGHT_ARCHER:
                return isUsingKnight() || isUsingArcher();
            case CoinsEntityGroupParameter.RunWithoutCoinRestriction.ALLOW_FOR_WIZARD_ARCHER:
                return isUsingWizard() || isUsingArcher();
            // Any enum value not listed here throws, so a new restriction value needs its own
            // case.
            default:
                throw new Exception("unknown condition");
        }
    }

    /// <summary>
    /// Reads the hero type from the active runner on every call, so the result follows a hero
    /// change.
    /// </summary>
    private static bool isUsingKnight()
    {
        return SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.getHeroType() == HeroType.KNIGHT;
    }

    private static bool isUsingWizard()
    {
        return SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.getHeroType() == HeroType.WIZARD;
    }

    private static bool isUsingArcher()
    {
        return SingletonMonoBehaviour<RunnerSingleton>.Instance.ActiveRunner.getHeroType() == HeroType.ARCHER;
    }
}
